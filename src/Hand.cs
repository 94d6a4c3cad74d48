/*
 * Serializable description of one hand pattern; sets and example hands start as empty lists, so
 * new instances never hold null collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Hand
{
	public string handName;
    public string handLongDescription;
    public string handShortDescription;
    public int handIndex;
    public int handNumber;
    public int points;
    public bool isExposed;
    public HandType handType;
    public bool canContainJokers;

    public List<Set> sets = new List<Set>();
    public List<SimpleTile[]> exampleHands = new List<SimpleTile[]>();
}
