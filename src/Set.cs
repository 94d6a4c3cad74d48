/*
 * Describes one group rule of a target hand: how many tiles it has, a suit condition, a value
 * condition, and whether jokers may fill it. Each condition compares against either explicit suits
 * or values, or other Set instances, so one rule can refer to another. Every CreateSet overload
 * forwards to the eight-argument version, wrapping single items in one-element arrays and passing
 * null for any comparison it does not take.
 */
using UnityEngine;

/// <summary>
/// Set.cs is storing a set of rules to use for determining if a card fits into a pre-defined set
/// 
/// Set.CreateSet is used to determine "rules" for checking hand.
/// Rules are defined by arrays including Suit, Set, Integer versions of what is required
/// All suit checks look for 'SetSuitConditions' using 'ALL', 'ANY', or 'NONE' to denote what needs to be check against
/// </summary>


public class Set {
	/// <summary>
	/// Size of the group; it is copied as given and never checked.
	/// </summary>
	public int nTilesInSet;
	public SetSuitConditions setSuitConditions;
	/// <summary>
	/// Other rules that the suit condition is compared with; null when explicit suits are used
	/// instead.
	/// </summary>
	public Set[] setSuitComparisons;
	/// <summary>
	/// Explicit suits for the suit condition; null when other rules are used instead.
	/// </summary>
	public Suit[] suitComparisons;
	public SetValueConditions setValueConditions;
	/// <summary>
	/// Other rules that the value condition is compared with; null in most overloads.
	/// </summary>
	public Set[] setValueComparisons;
	public int[] valueComparisons;
	public bool canUseJokers;

	/// <summary>
	/// No CreateSet overload fills this, so it starts out null.
	/// </summary>
	public Tile[] tiles;

	/// <summary>
	/// Leaves every field at its default: counts zero, arrays null, flags false and enums at their
	/// zero value.
	/// </summary>
	public Set(){

	}

    #region Constructors
    /// <summary>
    /// Copies each argument straight into the new instance; the arrays are stored by reference, not
    /// copied.
    /// </summary>
    public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set[] _setSuitComparisons, Suit[] _suitComparisons, SetValueConditions _setValueConditions, Set[] _setValueComparisons, int[] _valueComparisons, bool _canUseJokers){
		Set _set = new Set();
		_set.nTilesInSet = _nTilesInSet;
		_set.setSuitConditions = _setSuitConditions;
		_set.setSuitComparisons = _setSuitComparisons;
		_set.suitComparisons = _suitComparisons;
		_set.setValueConditions = _setValueConditions;
		_set.setValueComparisons = _setValueComparisons;
		_set.valueComparisons = _valueComparisons;
		_set.canUseJokers = _canUseJokers;
		return _set;
	}
	/// <summary>
	/// Wraps the two single rules in one-element arrays; the explicit suits and values stay null.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set _setSuitComparisons, SetValueConditions _setValueConditions, Set _setValueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, new Set[]{_setSuitComparisons}, null, _setValueConditions, new Set[]{_setValueComparisons}, null, _canUseJokers);
	}
	/// <summary>
	/// Suits are compared with one other rule, and values with explicit numbers.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set _setSuitComparisons, SetValueConditions _setValueConditions, int[] _valueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, new Set[]{_setSuitComparisons}, null, _setValueConditions, null, _valueComparisons, _canUseJokers);
	}
	/// <summary>
	/// Suits are compared with one rule; no value comparison of either kind is given.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set _setSuitComparisons, SetValueConditions _setValueConditions, bool _canUseJokers = true){
        return CreateSet(_nTilesInSet, _setSuitConditions, new Set[] { _setSuitComparisons }, null, _setValueConditions, null, null, _canUseJokers);
	}
	/// <summary>
	/// This overload stores new int[] { 0 } as the values, while the single-suit overload without
	/// values at 787 stores null.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Suit _suitComparisons, SetValueConditions _setValueConditions, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, new Suit[] {_suitComparisons}, _setValueConditions, null, new int[] {0}, _canUseJokers);
	}
	/// <summary>
	/// One explicit suit, with the caller's explicit values.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Suit _suitComparisons, SetValueConditions _setValueConditions, int[] _valueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, new Suit[] {_suitComparisons}, _setValueConditions, null, _valueComparisons, _canUseJokers);
	}
	/// <summary>
	/// No suit comparison of either kind; only values are given.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, SetValueConditions _setValueConditions, int[] _valueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, null, _setValueConditions, null, _valueComparisons, _canUseJokers);
	}
	/// <summary>
	/// Both comparison kinds are left null for suits and for values; only the two conditions and
	/// the size are set.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, SetValueConditions _setValueConditions, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, null, _setValueConditions, null, null, _canUseJokers);
	}
	/// <summary>
	/// Several rules for the suit comparison, with explicit values.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set[] _setSuitComparisons, SetValueConditions _setValueConditions, int[] _valueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, _setSuitComparisons, null, _setValueConditions, null, _valueComparisons, _canUseJokers);
	}
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set[] _setSuitComparisons, SetValueConditions _setValueConditions, bool _canUseJokers = true){
        return CreateSet(_nTilesInSet, _setSuitConditions, _setSuitComparisons, null, _setValueConditions, null, null, _canUseJokers);
	}
	/// <summary>
	/// Several rules for suits, and a single rule for values, wrapped in an array.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Set[] _setSuitComparisons, SetValueConditions _setValueConditions, Set _setValueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, _setSuitComparisons, null, _setValueConditions, new Set[]{_setValueComparisons}, null, _canUseJokers);
	}
	/// <summary>
	/// One explicit suit, and one rule for the value comparison.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Suit _suitComparisons, SetValueConditions _setValueConditions, Set _setValueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, new Suit[]{_suitComparisons}, _setValueConditions, new Set[]{_setValueComparisons}, null, _canUseJokers);
	}
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Suit[] _suitComparisons, SetValueConditions _setValueConditions, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, _suitComparisons, _setValueConditions, null, null, _canUseJokers);
	}
	/// <summary>
	/// Explicit suits and explicit values; no rule references at all.
	/// </summary>
	public static Set CreateSet(int _nTilesInSet, SetSuitConditions _setSuitConditions, Suit[] _suitComparisons, SetValueConditions _setValueConditions, int[] _valueComparisons, bool _canUseJokers = true){
		return CreateSet(_nTilesInSet, _setSuitConditions, null, _suitComparisons, _setValueConditions, null, _valueComparisons, _canUseJokers);
	}
    #endregion

}
