/*
 * Holds the catalogue of scoring hands and checks a player's tiles against it. Awake builds every
 * Hand definition once through InitHands, each as an ordered list of Set requirements. Start then
 * calls NPCHandManager.AddHands when that manager exists and, unless testingHands is set,
 * populates the hands panel. EvaluateTilesAgainstAllHands merges rack and exposed tiles for each
 * hand and asks CanMakeHand, which walks the hand's sets in order, greedily claims tiles for each
 * from what earlier sets left, and writes the claimed tiles back onto each Set. Later sets read
 * those claimed tiles to resolve conditions such as same suit, different suit or next value, so a
 * set can only point at sets listed before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// MonoBehaviour that owns the hand catalogue and the matching logic. Besides the catalogue, the
/// only state an evaluation leaves behind is the tiles it writes into each evaluated Set.
/// </summary>
public class HandManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake. With more than one HandManager in a scene, the last
    /// one to wake overwrites it.
    /// </summary>
    public static HandManager Instance;

    /// <summary>
    /// Catalogue of hand definitions, appended to by InitHands during Awake. A hand's position here
    /// becomes its handIndex, and EvaluateTilesAgainstAllHands reports made hands in this order.
    /// </summary>
    public List<Hand> hands;
    public Tile[] tilesToEvaluate;

    /// <summary>
    /// When true, Start does not touch UIManagerMain, so the hands panel is left unpopulated.
    /// </summary>
    public bool testingHands = false;

    /// <summary>
    /// Instance is assigned before InitHands runs. Unity calls every Awake in a scene before any
    /// Start, so the catalogue is complete before any Start callback runs.
    /// </summary>
    void Awake()
    {
        Instance = this;
        InitHands();
    }

    /// <summary>
    /// Runs after every Awake in the scene, so the catalogue is complete here. Unity objects test
    /// false when missing or destroyed, which makes the NPC manager optional.
    /// UIManagerMain.Instance is read without a check whenever testingHands is false.
    /// </summary>
    void Start()
    {
        if (NPCHandManager.Instance)
            NPCHandManager.Instance.AddHands();
        if (!testingHands)
        {
            UIManagerMain.Instance.panelHands.PopulateHands();
        }
    }

    /// <summary>
    /// Returns every catalogue hand that the given tiles complete, in catalogue order. _setTiles
    /// may be null. For each hand a fresh combined list is built and CanMakeHand consumes it. A
    /// hand whose isExposed is false is rejected whenever any set tiles were passed, even if the
    /// tiles fit.
    /// </summary>
    public Hand[] EvaluateTilesAgainstAllHands(List<Tile> _tilesInRack, List<Tile> _setTiles)
    {
        List<Hand> madeHands = new List<Hand>();

        foreach (Hand hand in hands)
        {
            // A new list per hand is needed because CanMakeHand removes matched tiles from the
            // list it is given. Reusing one list would leave later hands short of tiles.
            List<Tile> combinedTiles = new List<Tile>();
            combinedTiles.AddRange(_tilesInRack);
            // Null and empty _setTiles both mean only rack tiles are evaluated.
            if (_setTiles != null)
            {
                combinedTiles.AddRange(_setTiles);
            }

            // CanMakeHand runs before the exposure check, so each set's tiles field is rewritten
            // for every hand tried, including hands this method then rejects.
            bool result = CanMakeHand(hand, combinedTiles);

            // Example: with two set tiles passed, a hand whose isExposed is false fails even when
            // rack plus set tiles satisfy every set. With no set tiles, the flag has no effect.
            if (!hand.isExposed)
            {
                if (_setTiles != null && _setTiles.Count > 0)
                {
                    result = false;
                }
            }

            if (result)
            {
                // Logs each made hand by name; the returned array holds the same hands.
                Debug.Log("Made hand " + hand.handName);

                madeHands.Add(hand);
            }
        }

        // An empty array, not null, when no hand is made.
        return madeHands.ToArray();
    }

    /// <summary>
    /// Decides whether evaluatingTiles can fill every set of hand, taking the sets in list order.
    /// For each set it rebuilds per-suit buckets from the tiles still unclaimed and narrows them to
    /// the suits the set's suit condition allows. It then applies the value condition to find
    /// exactly the tiles to claim. Claimed tiles are removed from evaluatingTiles, which mutates
    /// the caller's list, and are stored in set.tiles for later sets to compare against. The search
    /// is greedy with no backtracking, so the first set that finds no tiles ends the check with
    /// false.
    /// </summary>
    public bool CanMakeHand(Hand hand, List<Tile> evaluatingTiles)
    {
        bool handIsMade = true;

        // Set order matters twice. Earlier sets claim tiles first. Sets that refer to another set
        // read that set's tiles, which are only fresh if it sits earlier in the list.
        foreach (Set set in hand.sets)
        {
            // Buckets are rebuilt for every set from the current evaluatingTiles, so tiles removed
            // after an earlier set are no longer offered here.
            Dictionary<Suit, Tile[]> tileTypes = new Dictionary<Suit, Tile[]>();

            // Each bucket is sorted by value, so GroupBy in the matching loop yields groups in
            // ascending value order. Within a value, defined jokers come first, so a set that allows
            // jokers takes them and leaves the natural tiles for a later set that does not.
            Tile[] bamTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Bam).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            Tile[] cracTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Crak).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            Tile[] dotTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Dot).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            Tile[] dragonTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Dragon).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            Tile[] windTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Wind).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            Tile[] flowerTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Flower).OrderBy(tile => tile.value).ThenBy(tile => !tile.isJoker).ToArray();
            // Tiles whose suit is Joker get their own bucket, ordered by value only. Tiles of a
            // named suit that carry isJoker stay in that suit's bucket instead.
            Tile[] jokerTiles = evaluatingTiles.Where(tile => tile.suit == Suit.Joker).OrderBy(tile => tile.value).ToArray();

            //If Hand cannot use Jokers, change our suit collections to exclude jokers
            if (!set.canUseJokers)
            {
                // Dropping isJoker tiles leaves only natural tiles. For example, a Dragon {0,0}
                // pair with canUseJokers false needs two natural Dragons of value 0.
                bamTiles = bamTiles.Where(tile => tile.isJoker == false).ToArray();
                cracTiles = cracTiles.Where(tile => tile.isJoker == false).ToArray();
                dotTiles = dotTiles.Where(tile => tile.isJoker == false).ToArray();
                dragonTiles = dragonTiles.Where(tile => tile.isJoker == false).ToArray();
                windTiles = windTiles.Where(tile => tile.isJoker == false).ToArray();
                flowerTiles = flowerTiles.Where(tile => tile.isJoker == false).ToArray();
            }

            //Do not add collections that do not have any tiles
            if (bamTiles.Length > 0) tileTypes.Add(Suit.Bam, bamTiles);
            if (cracTiles.Length > 0) tileTypes.Add(Suit.Crak, cracTiles);
            if (dotTiles.Length > 0) tileTypes.Add(Suit.Dot, dotTiles);
            if (dragonTiles.Length > 0) tileTypes.Add(Suit.Dragon, dragonTiles);
            if (windTiles.Length > 0) tileTypes.Add(Suit.Wind, windTiles);
            if (flowerTiles.Length > 0) tileTypes.Add(Suit.Flower, flowerTiles);
            // Added only when the set allows jokers, so a set that forbids them sees no Joker-suit
            // tiles at all.
            if (jokerTiles.Length > 0 && set.canUseJokers) tileTypes.Add(Suit.Joker, jokerTiles);


            // Holds the buckets this set may draw from. It stays empty when the suit condition
            // finds no matching bucket or is not one handled below. In that case the matching loop
            // never runs and the set fails.
            Dictionary<Suit, Tile[]> suitsCompatible = new Dictionary<Suit, Tile[]>();

            // Specific uses the single suit in suitComparisons[0]; a missing bucket means no tile
            // of that suit is left.
            if (set.setSuitConditions == SetSuitConditions.Specific)
            {
                if (tileTypes.ContainsKey(set.suitComparisons[0]))
                {
                    suitsCompatible.Add(set.suitComparisons[0], tileTypes[set.suitComparisons[0]]);
                }
            }
            else if(set.setSuitConditions == SetSuitConditions.SameAsSetX)
            {

                // SameAsSetX takes the suit of the first tile the referenced set claimed. That set
                // appears earlier in hand.sets, so it has already been matched during this call
                // and its tiles array is filled. Every matched set draws from one bucket, so its
                // first tile carries the set's suit.
                if (tileTypes.ContainsKey(set.setSuitComparisons[0].tiles[0].suit))
                {
                    suitsCompatible.Add(set.setSuitComparisons[0].tiles[0].suit, tileTypes[set.setSuitComparisons[0].tiles[0].suit]);
                }
            }
            else if (set.setSuitConditions == SetSuitConditions.DifferentToSetXYZ)
            {
                // DifferentToSetXYZ keeps each present bucket whose suit differs from the suit of
                // every referenced set. Example: the referenced sets matched Bam and Crak, and
                // buckets hold Bam, Crak, Dot and Wind. Bam and Crak fail the comparison and Wind
                // is excluded below, which leaves only Dot.
                foreach (KeyValuePair<Suit, Tile[]> tileType in tileTypes)
                {
                    // True means the suit differs from all referenced sets; a single match with
                    // any of them clears it.
                    bool suitMatchesSet = true;
                    foreach (Set s in set.setSuitComparisons)
                    {
                        if (s.tiles[0].suit == tileType.Key)
                        {
                            //the tile is part of set X, so it's not Different
                            suitMatchesSet = false;
                        }
                    }

                    // Only Bam, Crak and Dot can qualify. Wind, Dragon, Flower and Joker buckets
                    // are excluded here even when their suit differs.
                    if (suitMatchesSet && tileType.Key != Suit.Wind && tileType.Key != Suit.Joker && tileType.Key != Suit.Flower && tileType.Key != Suit.Dragon && !suitsCompatible.ContainsKey(tileType.Key))
                    {
                        suitsCompatible.Add(tileType.Key, tileType.Value);
                    }
                }
            }
            else if (set.setSuitConditions == SetSuitConditions.SuitXorY)
            {
                // SuitXorY offers both listed suits when both are present, so the value condition
                // may draw from either. For OfAKind_Any, the lower value across the two wins.
                if (tileTypes.ContainsKey(set.suitComparisons[0]))
                {
                    suitsCompatible.Add(set.suitComparisons[0], tileTypes[set.suitComparisons[0]]);
                }
                if (tileTypes.ContainsKey(set.suitComparisons[1]))
                {
                    suitsCompatible.Add(set.suitComparisons[1], tileTypes[set.suitComparisons[1]]);
                }
            }
            else if (set.setSuitConditions == SetSuitConditions.OppositeHonors)
            {
                //If the set we're dealing with is a dragon set (suitComparisons[0])
                //we must add the Wind tiles instead. Vice-versa.
                Suit usableSuitType = Suit.Dragon;
                // The suit comes from the referenced set's first claimed tile. Dragon there means
                // Wind here; anything else, including Wind, means Dragon. Example in hand 16: the
                // fourth set claims a Wind pung, so the fifth set's pair must be Dragons.
                if (set.setSuitComparisons[0].tiles[0].suit == Suit.Dragon) usableSuitType = Suit.Wind;

                if (tileTypes.ContainsKey(usableSuitType))
                {
                    suitsCompatible.Add(usableSuitType, tileTypes[usableSuitType]);
                }
            }
            else if (set.setSuitConditions == SetSuitConditions.BamCrakOrDot)
            {
                // BamCrakOrDot offers every number-suit bucket that still holds tiles.
                foreach (KeyValuePair<Suit, Tile[]> tileType in tileTypes)
                {
                    if (tileType.Key == Suit.Bam || tileType.Key == Suit.Crak || tileType.Key == Suit.Dot)
                    {
                        suitsCompatible.Add(tileType.Key, tileType.Value);
                    }
                }
            }

            // setCondsMet and foundTiles carry the outcome out of the suit loop. tmpFoundTiles
            // keeps the best of-a-kind candidate across suits.
            bool setCondsMet = false;
            List<Tile> foundTiles = new List<Tile>();
            List<Tile> tmpFoundTiles = new List<Tile>();
            // Counts the suits finished without success, so the OfAKind_Any branch can tell when
            // it is on the last compatible suit.
            int suitsMatchingChecked = 0;
            // Suits are tried one by one. Most value conditions stop at the first suit that
            // satisfies them. The OfAKind_Any and OfAKind_FirstInConsecutiveSets branch compares
            // all suits before deciding.
            foreach (KeyValuePair<Suit, Tile[]> typeMatching in suitsCompatible)
            {
                // Each bucket is already sorted by value, and GroupBy keeps source order. Groups
                // therefore arrive in ascending value, with jokers first inside a group when
                // jokers are allowed.
                IEnumerable<IGrouping<int, Tile>> numGroups = typeMatching.Value.GroupBy(tile => tile.value);

                // Chooses the lowest-value group holding at least nTilesInSet tiles across all
                // compatible suits, which gives ConsecutiveToSetX chains their starting value.
                // Example with nTilesInSet 3: Bam holds 5,5,5 and Dot holds 2,2,2,2. Whichever
                // suit comes first, Dot's 2s win and three of them are taken.
                if (set.setValueConditions == SetValueConditions.OfAKind_Any || set.setValueConditions == SetValueConditions.OfAKind_FirstInConsecutiveSets)
                {
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        // Groups smaller than the set are ignored. Larger groups give up only
                        // nTilesInSet tiles, leaving the rest for later sets.
                        if (numGrp.Count() >= set.nTilesInSet)
                        {
                            // tmpFoundTiles is shared across suits, so a candidate from an earlier
                            // suit is kept unless this suit offers a lower value.
                            if (tmpFoundTiles.Count > 0)
                            {
                                // Strict less-than keeps the earlier candidate on equal values, so
                                // between two suits with the same lowest value, the suit seen
                                // first wins. Within one suit a later group is never lower,
                                // because groups ascend.
                                if (numGrp.First().value < tmpFoundTiles[0].value)
                                {
                                    tmpFoundTiles = numGrp.Take(set.nTilesInSet).ToList();
                                }
                            }
                            else
                            {
                                tmpFoundTiles = numGrp.Take(set.nTilesInSet).ToList();
                            }
                        }
                    }

                    // The result is committed only on the last compatible suit, after every suit
                    // has been compared. Earlier iterations fall through to the counter.
                    if (suitsMatchingChecked == suitsCompatible.Count - 1)
                    {
                        // If no suit produced a candidate, setCondsMet stays false and the set
                        // fails.
                        if (tmpFoundTiles.Count > 0)
                        {
                            setCondsMet = true;
                            foundTiles = tmpFoundTiles;
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.SameAsSetX)
                {
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        if (numGrp.Count() >= set.nTilesInSet)
                        {
                            // Needs the value of the referenced set's first claimed tile. Example
                            // in hand 13: the first set claimed three 8s, so the second and third
                            // sets each need a group of 8s in their own suit.
                            if (numGrp.ElementAt(0).value == set.setValueComparisons[0].tiles[0].value)
                            {
                                setCondsMet = true;
                                foundTiles = numGrp.Take(set.nTilesInSet).ToList();
                                // This break only leaves the group loop; the check after the
                                // branches then leaves the suit loop.
                                break;
                            }
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.Specific)
                {
                    //break it out - require one of each tile value (ex: 123 set in 1 suit)
                    List<Tile> tilesFound = new List<Tile>();
                    // Takes one tile per entry of valueComparisons from a working copy of the
                    // bucket, so repeated entries need repeated tiles. For example, {2,2,4,4}
                    // needs two 2s and two 4s. The number of tiles claimed is the length of
                    // valueComparisons; this branch does not read nTilesInSet.
                    List<Tile> tilesRemaining = typeMatching.Value.ToList();
                    bool allNumbersFound = true;
                    foreach (int tileValue in set.valueComparisons)
                    {
                        // The bucket is sorted jokers-first within a value, so when the set allows
                        // jokers, a joker of that value is taken before a natural tile.
                        Tile match = tilesRemaining.FirstOrDefault(tile => tile.value == tileValue);
                        if (match != null)
                        {
                            tilesFound.Add(match);
                            tilesRemaining.Remove(match);
                        }
                        else
                        {
                            // A missing value does not stop the loop. The partial tilesFound is
                            // discarded and the next suit is tried.
                            allNumbersFound = false;
                        }
                    }
                    if (allNumbersFound)
                    {
                        setCondsMet = true;
                        foundTiles = tilesFound;
                        // Leaves the suit loop directly, so the first suit holding every listed
                        // value is the one used.
                        break;
                    }

                }
                else if (set.setValueConditions == SetValueConditions.PairWithAnyValueInSetX)
                {
                    // Keys are tile values in this suit. Each value appears once because the
                    // groups come from GroupBy.
                    var groupsByValue = numGroups.ToDictionary(group => group.Key);

                    // Values are tried in the order the referenced set claimed its tiles. Example
                    // in hand 49: the first set claimed 2 to 8 in one suit and removed those
                    // tiles. This one-tile set then succeeds on the first of 2 to 8 that still has
                    // a tile left in that suit, which forms the pair.
                    foreach (Tile tile in set.setValueComparisons[0].tiles)
                    {
                        if (groupsByValue.ContainsKey(tile.value) && groupsByValue[tile.value].Count() >= set.nTilesInSet)
                        {
                            setCondsMet = true;
                            foundTiles = groupsByValue[tile.value].Take(set.nTilesInSet).ToList();
                            break;
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.OfAKind_ConsecutiveToSetX)
                {
                    // Accepts the group whose value is one above the referenced set's first
                    // claimed tile. Example in hand 7: the first set takes a pair of 3s, so the
                    // second needs 4s. The third points at the second and needs 5s, and so on up
                    // to 9s.
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        Tile[] tilesInGroup = numGrp.ToArray();

                        // Indexing the first tile is safe because GroupBy never yields an empty
                        // group.
                        if (tilesInGroup[0].value == set.setValueComparisons[0].tiles[0].value + 1)
                        {
                            if (tilesInGroup.Count() >= set.nTilesInSet)
                            {
                                setCondsMet = true;
                                foundTiles = tilesInGroup.Take(set.nTilesInSet).ToList();
                                break;
                            }
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.OfAKind_Even)
                {
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        Tile[] tilesInGroup = numGrp.ToArray();

                        // Picks the lowest even-valued group that is large enough. With 4,4,4 and
                        // 6,6,6 present, the 4s are claimed first and a later even set can take
                        // the 6s.
                        if (tilesInGroup[0].value % 2 == 0)
                        {
                            if (tilesInGroup.Count() >= set.nTilesInSet)
                            {
                                setCondsMet = true;
                                foundTiles = tilesInGroup.Take(set.nTilesInSet).ToList();
                                break;
                            }
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.OfAKind_Odd)
                {
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        Tile[] tilesInGroup = numGrp.ToArray();

                        // Works like the even branch with odd values. For hand 43's odd pungs in
                        // one suit, each set claims the lowest odd group that still holds enough
                        // tiles.
                        if (tilesInGroup[0].value % 2 != 0)
                        {
                            if (tilesInGroup.Count() >= set.nTilesInSet)
                            {
                                setCondsMet = true;
                                foundTiles = tilesInGroup.Take(set.nTilesInSet).ToList();
                                break;
                            }
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.OfAKind_XorY)
                {
                    foreach (IEnumerable<Tile> numGrp in numGroups)
                    {
                        Tile[] tilesInGroup = numGrp.ToArray();

                        // Accepts either listed value. Groups ascend, so in hand 50 a suit's 1s
                        // are claimed before its 9s when both qualify.
                        if (tilesInGroup[0].value == set.valueComparisons[0] || tilesInGroup[0].value == set.valueComparisons[1])
                        {
                            if (tilesInGroup.Count() >= set.nTilesInSet)
                            {
                                setCondsMet = true;
                                foundTiles = tilesInGroup.Take(set.nTilesInSet).ToList();
                                break;
                            }
                        }
                    }
                }
                else if (set.setValueConditions == SetValueConditions.DragonMatchingSuitToX)
                {
                    // Maps the referenced set's suit to a Dragon value: Bam to 1, Crak to 2 and
                    // Dot to 0. Any other suit also leaves 0. Example in hand 24: if the second
                    // set claimed 6 to 9 in Bam, the third set needs three Dragons of value 1.
                    int dragonNeeded = 0;
                    Suit tileSuit = set.setValueComparisons[0].tiles[0].suit;
                    if (tileSuit == Suit.Bam) dragonNeeded = 1;
                    else if (tileSuit == Suit.Crak) dragonNeeded = 2;
                    else if (tileSuit == Suit.Dot) dragonNeeded = 0;

                    List<Tile> dragonsFound = new List<Tile>();

                    // Reads the Dragon bucket from tileTypes, not from typeMatching. It therefore
                    // works for any suit condition, provided at least one compatible bucket let
                    // this loop start.
                    if (tileTypes.ContainsKey(Suit.Dragon))
                    {
                        // Take stops at nTilesInSet. When the set allows jokers, isJoker Dragons
                        // of the needed value come first.
                        dragonsFound = tileTypes[Suit.Dragon].Where(tile => tile.value == dragonNeeded).Take(set.nTilesInSet).ToList();
                        Debug.Log("Looking for " + set.nTilesInSet + " dragons of value: " + dragonNeeded + " - Found: " + dragonsFound.Count);
                        // Fewer matching Dragons than nTilesInSet fails this suit. When no other
                        // suit is compatible, the set fails too.
                        if (dragonsFound.Count == set.nTilesInSet)
                        {
                            setCondsMet = true;
                            foundTiles = dragonsFound;
                            break;
                        }
                    }
                }
                else if(set.setValueConditions == SetValueConditions.Chow)
                {
                    // Looks for nTilesInSet consecutive values, starting from each tile in
                    // ascending order, so the lowest possible run is claimed. Example in hand 29
                    // with Dots 2,2,3,3,3,4,4,4,5,7,8,9: the four sets claim 2-3-4, 2-3-4, 3-4-5
                    // and 7-8-9 in turn.
                    List<Tile> tilesFromSuit = typeMatching.Value.ToList();
                    bool chowFound = false;
                    List<Tile> chowTemp = new List<Tile>();
                    foreach(Tile t in tilesFromSuit)
                    {
                        chowTemp.Clear();
                        chowTemp.Add(t);
                        for(int i = 1; i < set.nTilesInSet; i++)
                        {
                            // Each offset i looks for any tile of value t.value + i. A missing
                            // value simply leaves chowTemp short.
                            Tile matchingConsecutiveTile = tilesFromSuit.FirstOrDefault(tile => tile.value == t.value + i);
                            if(matchingConsecutiveTile != null)
                            {
                                chowTemp.Add(matchingConsecutiveTile);
                            }
                        }
                        // Only a run with every step present counts. Otherwise chowTemp is cleared
                        // for the next starting tile.
                        if(chowTemp.Count == set.nTilesInSet)
                        {
                            chowFound = true;
                            break;
                        }
                    }
                    if (chowFound)
                    {
                        setCondsMet = true;
                        // foundTiles takes the same list object. The loop has stopped, so chowTemp
                        // is not cleared afterwards.
                        foundTiles = chowTemp;
                        break;
                    }
                }

                // Ends the suit loop on success. The OfAKind_Any branch only sets setCondsMet on
                // the last suit, so it always scans every suit.
                if (setCondsMet) break;
                // Counts this suit as checked without success.
                suitsMatchingChecked++;
            }
            // Commits the claim only after a suit satisfied the value condition; otherwise the
            // hand fails here.
            if (setCondsMet)
            {
                foreach (Tile tile in foundTiles)
                {
                    // Removing the claimed tiles stops later sets of this hand, and the caller's
                    // list, from offering them again.
                    evaluatingTiles.Remove(tile);
                }
                // These tiles are what SameAsSetX, DifferentToSetXYZ, OppositeHonors,
                // ConsecutiveToSetX, PairWithAnyValueInSetX and DragonMatchingSuitToX read on
                // later sets. All of them come from one suit bucket, so tiles[0] gives the set's
                // suit and, for of-a-kind sets, its value.
                set.tiles = foundTiles.ToArray();
            }
            else
            {
                handIsMade = false;
                // Returns at the first unmatched set. Later sets are not evaluated and keep
                // whatever tiles they held before.
                return false;
            }
        }

        // Reached only when every set was matched, so the result here is true.
        return handIsMade;
    }

    /// <summary>
    /// Turns colour markers in a short description into Unity rich-text tags: BL, R, B and G open a
    /// colour and ! closes it. Example: "G22! R55!" becomes
    /// "&lt;color=#457D31ff&gt;22&lt;/color&gt; &lt;color=#CE3921ff&gt;55&lt;/color&gt;". Any
    /// uppercase R, B or G in the text is read as a marker, so tile letters in these strings must
    /// be other letters.
    /// </summary>
    private string ReplaceColorsInShortDescription(string _input)
    {
        // BL is replaced first, because the later B pass would otherwise turn BL into the B tag
        // followed by L. None of the inserted tags contains an uppercase R, B or G, so later
        // passes leave earlier tags intact.
        _input = _input.Replace("BL", "<color=#333333ff>");
        _input = _input.Replace("R", "<color=#CE3921ff>");
        _input = _input.Replace("B", "<color=#155DAEff>");
        _input = _input.Replace("G", "<color=#457D31ff>");
        // Each ! becomes a closing tag, so each marker needs a matching !. Text outside any marker
        // keeps the default colour.
        _input = _input.Replace("!", "</color>");
        return _input;
    }

    /// <summary>
    /// Builds the fixed catalogue of hands numbered 1 to 70, appending each to hands. Each
    /// Set.CreateSet call gives a tile count, a suit condition with its suit, suits or referenced
    /// sets, a value condition with its values or referenced set, and whether jokers may fill the
    /// set. Every referenced set is one already added to the same hand, which matches the order in
    /// which CanMakeHand evaluates them.
    /// </summary>
    private void InitHands()
    {
        // One variable is reused for every definition; each Hand is already in hands before the
        // variable is reassigned.
        Hand hand;

        //Pairs Hand #1
        hand = new Hand();
        // Hand 1: seven pairs, none of which may use jokers. Each Specific pair lists its value
        // twice, so two natural tiles of that value are needed.
        hand.handNumber = 1;
        hand.handName = "The Queen's Choice";
        hand.handLongDescription = "1 pair in each suit, pair of Flowers, pair of each Dragon";
        // The markers become colour tags for display; CanMakeHand does not read this string.
        hand.handShortDescription = ReplaceColorsInShortDescription("G22! R55! B88! BLFF! GDD! RDD! BDD!");
        hand.handType = HandType.Pairs;
        // OfAKind_Any with a fixed suit takes the lowest Bam pair, leaving higher Bam pairs
        // unclaimed.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        // With isExposed false, EvaluateTilesAgainstAllHands rejects this hand whenever set tiles
        // are present.
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #2
        hand = new Hand();
        hand.handNumber = 2;
        hand.handName = "Windy Dragons";
        hand.handLongDescription = "7 pairs of Winds &/or Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLNN! BLNN! BLEE! BLWW! BLSS! RDD! GDD!");
        hand.handType = HandType.Pairs;
        // Hand 2: each pair may come from Dragons or Winds and takes the lowest remaining pair
        // across both. Four tiles of one value can therefore fill two sets.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #3
        hand = new Hand();
        hand.handNumber = 3;
        hand.handName = "My Valentine";
        hand.handLongDescription = "7 Pairs of Craks";
        hand.handShortDescription = ReplaceColorsInShortDescription("R22 33 44 55 66 88 99!");
        hand.handType = HandType.Pairs;
        // Hand 3: seven Crak pairs of any values, repeats included. Four 2 Craks fill two sets,
        // because the second set sees the two left after the first.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #4
        hand = new Hand();
        hand.handNumber = 4;
        hand.handName = "The Seven Dwarfs";
        hand.handLongDescription = "7 Pairs of Dots";
        hand.handShortDescription = ReplaceColorsInShortDescription("B11 33 44 66 77 88 99!");
        hand.handType = HandType.Pairs;
        // These sets accept any seven Dot pairs, not only the values shown in the short
        // description.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #5
        hand = new Hand();
        hand.handNumber = 5;
        hand.handName = "Lucky Panda";
        hand.handLongDescription = "7 Pairs of Bams";
        hand.handShortDescription = ReplaceColorsInShortDescription("G22 22 33 55 66 77 88!");
        hand.handType = HandType.Pairs;
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #6
        hand = new Hand();
        hand.handNumber = 6;
        hand.handName = "Honarable Pairs";
        hand.handLongDescription = "1 pair of each Wind, pair of each Dragon";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLNN EE WW SS! GDD! RDD! BDD!");
        hand.handType = HandType.Pairs;
        // Hand 6: one natural pair of each Wind value 0 to 3 and of each Dragon value.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3, 3 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand 7
        hand = new Hand();
        hand.handNumber = 7;
        hand.handName = "Lucky Seven";
        hand.handLongDescription = "Sequence of 7 numbers paired in 1 suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL33 44 55 66 77 88 99!");
        hand.handType = HandType.Pairs;
        // Hand 7: the first set takes the lowest pair in any number suit. Each following set stays
        // in that suit and needs the value one above the set before it, giving seven consecutive
        // pairs.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_FirstInConsecutiveSets, false));
        // Suit comes from the first set and value from the set just before. Example: if sets[0]
        // claims Dot 3s, this set needs Dot 4s.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[0], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[1], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[2], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[3], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[4], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[5], false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #8
        hand = new Hand();
        hand.handNumber = 8;
        hand.handName = "Raindrops";
        hand.handLongDescription = "Six pairs of Dots, pair of White Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("B44 44 55 77 88 99 DD!");
        hand.handType = HandType.Pairs;
        // Hand 8: six Dot pairs of any value, then a natural Dragon pair of value 0.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #9
        hand = new Hand();
        hand.handNumber = 9;
        hand.handName = "Fireworks!";
        hand.handLongDescription = "Six pairs of Craks, pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("R11 22 22 33 44 55 DD!");
        hand.handType = HandType.Pairs;
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #10
        hand = new Hand();
        hand.handNumber = 10;
        hand.handName = "Green With Envy";
        hand.handLongDescription = "Six pairs of Bams, pair of Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("G22 33 55 55 77 88 DD!");
        hand.handType = HandType.Pairs;
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.OfAKind_Any, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pairs Hand #11
        hand = new Hand();
        hand.handNumber = 11;
        hand.handName = "Today's NEWS";
        hand.handLongDescription = "3 consecutive numbers paired in any suit, NEWS, kong of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL55 66 77 NEWS! BLFFFF!");
        hand.handType = HandType.Pairs;
        // Hand 11: one tile of each Wind value 0 to 3 without jokers, then a Flower kong that may
        // use jokers.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 1, 2, 3 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        // The consecutive pairs start at the lowest pair left in any number suit after the Wind
        // and Flower tiles are gone. The next two sets follow it upward in that suit.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_FirstInConsecutiveSets, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[2], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[2], false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[2], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[3], false));
        // With isExposed true, set tiles passed to EvaluateTilesAgainstAllHands do not disqualify
        // this hand.
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Pairs Hand #12
        hand = new Hand();
        hand.handNumber = 12;
        hand.handName = "Hallie's 3-6-9 Song";
        hand.handLongDescription = "3-6-9 paired in one suit, pair of each Wind";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL33 66 99 NN EE WW SS!");
        hand.handType = HandType.Pairs;
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3, 3 }, false));
        // Hand 12: this pair of 3s may be in any number suit. The next two sets take their suit
        // from whichever suit it used.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 3, 3 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[4], SetValueConditions.Specific, new int[] { 6, 6 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[4], SetValueConditions.Specific, new int[] { 9, 9 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Pungs Hand #13
        hand = new Hand();
        hand.handNumber = 13;
        hand.handName = "Dazzle";
        hand.handLongDescription = "Pungs of the same # in each suit, pung of Flowers, pair of Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("B888! G888! R888! BLFFF DD!");
        hand.handType = HandType.Pungs;
        // Hand 13: three pungs of one value in three different number suits. The first takes the
        // lowest pung in any number suit; the next two must differ in suit and match its value.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.SameAsSetX, hand.sets[0], true));
        // Must differ from both earlier pung suits, so only the remaining number suit can qualify.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.SameAsSetX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        // The Dragon pair may be any value but must be natural tiles.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Pungs Hand #14
        hand = new Hand();
        hand.handNumber = 14;
        hand.handName = "Dashwood";
        hand.handLongDescription = "3 even numbers punged in each suit, pung of North, pair of East";
        hand.handShortDescription = ReplaceColorsInShortDescription("B222! G666! R888! BLNNN EE!");
        hand.handType = HandType.Pungs;
        // Hand 14: like hand 13, but each pung takes the lowest even value left in its suit, so
        // the three values may differ.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Even, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.OfAKind_Even, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.OfAKind_Even, true));
        // The Wind value 0 pung may use jokers; the Wind value 1 pair below may not.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 0, 0 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Pungs Hand #15
        hand = new Hand();
        hand.handNumber = 15;
        hand.handName = "Hendricks";
        hand.handLongDescription = "3 odd numbers punged in each suit, pung of South, pair of West";
        hand.handShortDescription = ReplaceColorsInShortDescription("G555! R777! B999! BLSSS WW!");
        hand.handType = HandType.Pungs;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3, 3, 3 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Pungs Hand #16
        hand = new Hand();
        hand.handNumber = 16;
        hand.handName = "Tito";
        hand.handLongDescription = "3 consecutive numbers punged in each suit, pung and pair of Opposite Honors";
        hand.handShortDescription = ReplaceColorsInShortDescription("B222! G333! R444! BLSSS! BDD!");
        hand.handType = HandType.Pungs;
        // Hand 16: the first pung is the lowest in any number suit. The next two move to unused
        // suits and each steps up one value. Example: Bam 2s, then 3s in Crak or Dot, then 4s in
        // the last suit.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[1], true));
        // The lowest Wind or Dragon pung. Its suit decides, through OppositeHonors, the suit of
        // the pair that follows.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SuitXorY, new Suit[] { Suit.Wind, Suit.Dragon }, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.OppositeHonors, hand.sets[3], SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Pungs Hand #17
        hand = new Hand();
        hand.handNumber = 17;
        hand.handName = "Keeping It Simple";
        hand.handLongDescription = "4 pungs and a pair in one suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL333 666 888 999 22!");
        hand.handType = HandType.Pungs;
        // Hand 17: four pungs and a pair in the suit of the first pung. Each takes the lowest
        // group still large enough, so values may repeat if enough tiles remain.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Sequences Hand #18
        hand = new Hand();
        hand.handNumber = 18;
        hand.handName = "Straight Up";
        hand.handLongDescription = "1-9 in any suit,  pung of Flowers, pair of Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL123456789 FFF! BLDD!");
        hand.handType = HandType.Sequence;
        // Hand 18: nine natural tiles 1 to 9 in the first number suit that holds all of them.
        hand.sets.Add(Set.CreateSet(9, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Sequences Hand #19
        hand = new Hand();
        hand.handNumber = 19;
        hand.handName = "Margaritaville";
        hand.handLongDescription = "1-9 Bamboo, pung of Green Dragons, pair of East";
        hand.handShortDescription = ReplaceColorsInShortDescription("G123456789 DDD! BLEE!");
        hand.handType = HandType.Sequence;
        // Hand 19: like hand 18 but fixed to Bam, with a Dragon value 1 pung that may use jokers
        // and a natural Wind value 1 pair.
        hand.sets.Add(Set.CreateSet(9, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1, 1 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Sequences Hand #20
        hand = new Hand();
        hand.handNumber = 20;
        hand.handName = "Red Hots";
        hand.handLongDescription = "1-9 Crak, pung of Red Dragons, pair of West";
        hand.handShortDescription = ReplaceColorsInShortDescription("R123456789 DDD! BLWW!");
        hand.handType = HandType.Sequence;
        hand.sets.Add(Set.CreateSet(9, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2, 2 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Sequences Hand #21
        hand = new Hand();
        hand.handNumber = 21;
        hand.handName = "Snowflakes";
        hand.handLongDescription = "1-9 Dot, pungs of White Dragons, pair of North";
        hand.handShortDescription = ReplaceColorsInShortDescription("B123456789 DDD! BLNN!");
        hand.handType = HandType.Sequence;
        hand.sets.Add(Set.CreateSet(9, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0, 0 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Sequence Hand #22
        hand = new Hand();
        hand.handNumber = 22;
        hand.handName = "Running with the Wind";
        hand.handLongDescription = "Any 4 consecutive numbers punged in the same suit, pair of Winds";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL333 444 555 666 WW!");
        hand.handType = HandType.Sequence;
        // Hand 22: four consecutive pungs in one number suit, starting at that suit's lowest pung,
        // then any natural Wind pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, Suit.Any, SetValueConditions.OfAKind_FirstInConsecutiveSets, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[1], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[2], true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Sequence Hand #23
        hand = new Hand();
        hand.handNumber = 23;
        hand.handName = "Straight To Flowers";
        hand.handLongDescription = "Any 4 consecutive numbers punged in two suits, pair of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("G666 777! R888 999! BLFF!");
        hand.handType = HandType.Sequence;
        // Hand 23: two consecutive pungs in one suit, then two more in another suit that continue
        // the values. Example: Bam 6s and 7s, then Crak 8s and 9s.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, Suit.Any, SetValueConditions.OfAKind_FirstInConsecutiveSets, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[0], true));
        // The suit must differ only from the first set; the value is one above the second set's.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[1], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[2], SetValueConditions.OfAKind_ConsecutiveToSetX, hand.sets[2], true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Sequence Hand #24
        hand = new Hand();
        hand.handNumber = 24;
        hand.handName = "Progressive Dragons";
        hand.handLongDescription = "1 - 5 in one suit, 6 - 9 in a second suit, pung and pair of Corresponding Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("R12345! G6789 DDD! RDD!");
        hand.handType = HandType.Sequence;
        // Hand 24: the first set takes 1 to 5 in a number suit and the second takes 6 to 9 in
        // another. The Dragon sets then match those suits through DragonMatchingSuitToX.
        hand.sets.Add(Set.CreateSet(5, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 1, 2, 3, 4, 5 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0] }, SetValueConditions.Specific, new int[] { 6, 7, 8, 9 }, false));
        // The pung matches the second set's suit and the pair matches the first set's. Example:
        // with the first set in Crak and the second in Bam, the pung needs Dragon value 1 and the
        // pair Dragon value 2.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.DragonMatchingSuitToX, hand.sets[1], true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.DragonMatchingSuitToX, hand.sets[0], false));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #25
        hand = new Hand();
        hand.handNumber = 25;
        hand.handName = "Sophie's Choice";
        hand.handLongDescription = "123 in one suit, 456 in 2nd suit, 789 in third suit, NEWS one Wind paired";
        hand.handShortDescription = ReplaceColorsInShortDescription("R123! G456! B789! BLNNEWS!");
        hand.handType = HandType.Chows;
        // Hand 25: runs 1-2-3, 4-5-6 and 7-8-9 in three different number suits, then one tile of
        // each Wind value and one extra Wind.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 1, 2, 3 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 4, 5, 6 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 1, 2, 3 }, false));
        // One-tile set: takes the lowest Wind value left after the four Winds, which pairs that
        // Wind.
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //Chows Hand #26
        hand = new Hand();
        hand.handNumber = 26;
        hand.handName = "Rowan's Run";
        hand.handLongDescription = "Chows of 123 in each suit, pung of Flowers, pair of East";
        hand.handShortDescription = ReplaceColorsInShortDescription("B123! R123! G123! BLFFF EE!");
        hand.handType = HandType.Chows;
        // Hand 26: a 1-2-3 run in each number suit. Each later run is barred from the suits
        // already used.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 1, 2, 3 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 1, 2, 3 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 1, 2, 3 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #27
        hand = new Hand();
        hand.handNumber = 27;
        hand.handName = "Jasper's Way";
        hand.handLongDescription = "Chows of 456 in each suit, pung of Flowers, pair of West";
        hand.handShortDescription = ReplaceColorsInShortDescription("B456! R456! G456! BLFFF WW!");
        hand.handType = HandType.Chows;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 4, 5, 6 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 4, 5, 6 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 4, 5, 6 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #28
        hand = new Hand();
        hand.handNumber = 28;
        hand.handName = "Otto's Parade";
        hand.handLongDescription = "Chows of 789 in each suit, pung of Flowers, pair of South";
        hand.handShortDescription = ReplaceColorsInShortDescription("B789! R789! G789! BLFFF SS!");
        hand.handType = HandType.Chows;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 7, 8, 9 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3, 3 }, false));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #29
        hand = new Hand();
        hand.handNumber = 29;
        hand.handName = "Miss Lizzy";
        hand.handLongDescription = "4 chows in Dots, pair of White Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("B234 234 345 789 DD!");
        hand.handType = HandType.Chows;
        // Hand 29: four Dot chows, each the lowest run of three consecutive values still
        // available, then a natural Dragon value 0 pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = false;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #30
        hand = new Hand();
        hand.handNumber = 30;
        hand.handName = "Miss Kitty";
        hand.handLongDescription = "4 chows in Craks, pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("R123 345 567 678 DD!");
        hand.handType = HandType.Chows;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = false;
        hand.points = 20;
        hands.Add(hand);

        //Chows Hand #31
        hand = new Hand();
        hand.handNumber = 31;
        hand.handName = "Panda Love";
        hand.handLongDescription = "4 chows in Bams, pair of Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("G456 567 678 789 DD!");
        hand.handType = HandType.Chows;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Chow, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = false;
        hand.points = 20;
        hands.Add(hand);

        //2468 #32
        hand = new Hand();
        hand.handNumber = 32;
        hand.handName = "Even It Up";
        hand.handLongDescription = "2 4 6 8 in each suit, pair of Winds";
        hand.handShortDescription = ReplaceColorsInShortDescription("G2468! B2468! R2468! BLWW!");
        hand.handType = HandType.TwoFourSixEight;
        // Hand 32: 2-4-6-8 in each number suit without jokers, then any natural Wind pair.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 30;
        hands.Add(hand);

        //2468 #33
        hand = new Hand();
        hand.handNumber = 33;
        hand.handName = "Mo Jo";
        hand.handLongDescription = " 2 4 6 8 in each suit, either a pair of Flowers or a pair of Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("G2468! B2468! R2468! BLDD!");
        hand.handType = HandType.TwoFourSixEight;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        // The pair may be Dragons or Flowers, the lower value winning across both.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Flower }, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 30;
        hands.Add(hand);

        //2468 #34
        hand = new Hand();
        hand.handNumber = 34;
        hand.handName = "Emerald Coast";
        hand.handLongDescription = "Pung of 2 4 6 8 Bamboo, pair of Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("G222 444 666 888 DD!");
        hand.handType = HandType.TwoFourSixEight;
        // Hand 34: four Bam pungs of fixed values 2, 4, 6 and 8 that may use jokers, then a
        // natural Dragon value 1 pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 2, 2, 2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 6, 6, 6 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 8, 8, 8 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #35
        hand = new Hand();
        hand.handNumber = 35;
        hand.handName = "Chili Peppers";
        hand.handLongDescription = "Pung of 2 4 6 8 Crak, pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("R222 444 666 888 DD!");
        hand.handType = HandType.TwoFourSixEight;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 2, 2, 2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 6, 6, 6 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 8, 8, 8 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #36
        hand = new Hand();
        hand.handNumber = 36;
        hand.handName = "Connect The Dots";
        hand.handLongDescription = "Pung of 2 4 6 8 Dot, pair of White Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("B222 444 666 888 DD!");
        hand.handType = HandType.TwoFourSixEight;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 2, 2, 2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 6, 6, 6 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 8, 8, 8 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #37
        hand = new Hand();
        hand.handNumber = 37;
        hand.handName = "Even Steven";
        hand.handLongDescription = "22, 4444, 6666, 8888 any 1 suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL22 4444 6666 8888!");
        hand.handType = HandType.TwoFourSixEight;
        // Hand 37: kongs of 4, 6 and 8 come first and may use jokers. The natural pair of 2s comes
        // last, in the first kong's suit.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 4, 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 6, 6, 6, 6 }, true));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 8, 8, 8, 8 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #38
        hand = new Hand();
        hand.handNumber = 38;
        hand.handName = "Marta's Delight";
        hand.handLongDescription = "222, 444, 666, 888 any 1 suit, pair of Winds";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL222 444 666 888 SS!");
        hand.handType = HandType.TwoFourSixEight;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 2, 2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 6, 6, 6 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] { 8, 8, 8 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #39
        hand = new Hand();
        hand.handNumber = 39;
        hand.handName = "Susie Q";
        hand.handLongDescription = "222, 444 one suit, 666, 888 another suit, pair of 2, 4, 6 or 8 third suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("R222 444! G666 888! B66!");
        hand.handType = HandType.TwoFourSixEight;
        // Hand 39: 2,2,2,4,4,4 as one set in a number suit with jokers allowed, then 6,6,6,8,8,8
        // in a different suit.
        hand.sets.Add(Set.CreateSet(6, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 2, 2, 4, 4, 4 }, true));
        hand.sets.Add(Set.CreateSet(6, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 6, 6, 6, 8, 8, 8 }, true));
        // The pair must be in the third number suit and is the lowest natural even pair found
        // there.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.OfAKind_Even, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #40
        hand = new Hand();
        hand.handNumber = 40;
        hand.handName = "Tale Of A Dragon";
        hand.handLongDescription = "2 4 6 8 in two suits, 2 pungs of corresponding Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("G2468! R2468 DDD! GDDD!");
        hand.handType = HandType.TwoFourSixEight;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 2, 4, 6, 8 }, false));
        // Hand 40: each Dragon pung matches the suit of one 2-4-6-8 set through
        // DragonMatchingSuitToX.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.DragonMatchingSuitToX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.DragonMatchingSuitToX, hand.sets[1], true));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //2468 #41
        hand = new Hand();
        hand.handNumber = 41;
        hand.handName = "Dragon Tails";
        hand.handLongDescription = "2 4 6 8 paired in one suit, each Dragon paired";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL22 44 66 88! GDD! RDD! BDD!");
        hand.handType = HandType.TwoFourSixEight;
        // Hand 41: pairs of 2, 4, 6 and 8 as one eight-tile set in a number suit, then a natural
        // pair of each Dragon value.
        hand.sets.Add(Set.CreateSet(8, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 2, 4, 4, 6, 6, 8, 8 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2, 2 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = false;
        hand.points = 25;
        hands.Add(hand);

        //1357 #42
        hand = new Hand();
        hand.handNumber = 42;
        hand.handName = "Odd News";
        hand.handLongDescription = "1 33 555 77 9 in one suit, NEWS & one Wind Paired";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL1 33 555 77 9 NEWWS!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 42: 1, 3, 3, 7, 7 and 9 come first without jokers. The 5 pung, placed after the
        // Winds, takes the same suit and may use jokers.
        hand.sets.Add(Set.CreateSet(6, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {1,3,3,7,7,9}, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] {0,1,2,3}, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.Specific, new int[] {5,5,5}, true));
        // One extra Wind, the lowest value left after the four Winds.
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 25;
        hands.Add(hand);

        //1357 #43
        hand = new Hand();
        hand.handNumber = 43;
        hand.handName = "Prime Time";
        hand.handLongDescription = "4 pungs and a pair of 1 3 5 7 & 9 in any one suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("BL111 333 555 77 999!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 43: five odd groups in one number suit. Each set takes the lowest odd group still
        // large enough.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Odd, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.OfAKind_Odd, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //1357 #44
        hand = new Hand();
        hand.handNumber = 44;
        hand.handName = "Stepping It Up";
        hand.handLongDescription = "1 3 5 in one suit, 1 3 5 7 in second suit, 1 3 5 7 9 in third suit, pair of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("G135! R1357! B13579! BLFF!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 44: the five-value run is matched first, then four values, then three, each in a
        // suit not used before.
        hand.sets.Add(Set.CreateSet(5, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {1,3,5,7,9}, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] {1,3,5,7}, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[]{hand.sets[0], hand.sets[1]}, SetValueConditions.Specific, new int[] {1,3,5}, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 30;
        hands.Add(hand);

        //1357 #45
        hand = new Hand();
        hand.handNumber = 45;
        hand.handName = "Priscilla";
        hand.handLongDescription = "111 in one suit, 33, 55, 77 in second suit, 999 in third suit, pair of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("B111! G33 55 77! R999! BLFF!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 45: pairs of 3, 5 and 7 in one suit first, then the 1 and 9 pungs in the two other
        // suits.
        hand.sets.Add(Set.CreateSet(6, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {3,3,5,5,7,7}, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] {1,1,1}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[]{hand.sets[0], hand.sets[1]}, SetValueConditions.Specific, new int[] {9,9,9}, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //1357 #46
        hand = new Hand();
        hand.handNumber = 46;
        hand.handName = "Odd Todd";
        hand.handLongDescription = "11 33 in one suit , 555 777 in second suit, 9999 in third suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("R11 33! G555 777! B9999!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 46: the 5 and 7 pungs come first, then 1,1,3,3 in a second suit without jokers,
        // then a 9 kong in the third.
        hand.sets.Add(Set.CreateSet(6, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {5,5,5,7,7,7}, true));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] {1,1,3,3}, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, new Set[]{hand.sets[0], hand.sets[1]}, SetValueConditions.Specific, new int[] {9,9,9,9}, true));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //1357 #47
        hand = new Hand();
        hand.handNumber = 47;
        hand.handName = "Prime Flowers";
        hand.handLongDescription = "1 pair each 1 3 5 7 9 in two or three suits, 4 Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("R11 33! G55 77 99! BLFFFF!");
        hand.handType = HandType.OneThreeFiveSevenNine;
        // Hand 47: each pair is matched on its own, in the first compatible suit tried that holds
        // two natural tiles of that value, so the pairs may spread over any number of suits.
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {1,1}, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {3,3}, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {5,5}, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {7,7}, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {9,9}, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.isExposed = false;
        hand.canContainJokers = true;
        hand.points = 20;
        hands.Add(hand);

        //1357 #48
        hand = new Hand();
        hand.handNumber = 48;
        hand.handName = "Miss Mabel's Favorite";
        hand.handLongDescription = "1s & 9s in each suit, 7 Odd Honors, 1 Honored paired";
        hand.handShortDescription = ReplaceColorsInShortDescription("B19! G19! R19! BLNEWS! RD!GD!BDD!");
        hand.handType = HandType.OnesNines;
        // Hand 48: one tile of each Wind and each Dragon value first, then 1 and 9 in each number
        // suit, then one extra Dragon or Wind.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0, 1, 2, 3 }, false));  //NEWS
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 2, 0 }, false)); //RGB
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 1, 9 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 1, 9 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 1, 9 }, false));
        // One tile of the lowest value left across the Dragon and Wind buckets.
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[]{Suit.Dragon, Suit.Wind}, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = false;
        hand.points = 30;
        hands.Add(hand);

        //1357 #49
        hand = new Hand();
        hand.handNumber = 49;
        hand.handName = "Palace Gates";
        hand.handLongDescription = "111 in one suit, 2-8 in second suit with one tile paired, 999 in third suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("R111! G23445678! B999!");
        hand.handType = HandType.OnesNines;
        // Hand 49: 2 to 8 in one number suit, pungs of 1 and 9 in the other two, then one tile
        // that pairs any of 2 to 8 in the first suit.
        hand.sets.Add(Set.CreateSet(7, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 2, 3, 4, 5, 6, 7, 8 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 1, 1, 1 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1] }, SetValueConditions.Specific, new int[] { 9, 9, 9 }, true));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SameAsSetX, hand.sets[0], SetValueConditions.PairWithAnyValueInSetX, hand.sets[0], false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //1357 #50
        hand = new Hand();
        hand.handNumber = 50;
        hand.handName = "Terminal Velocity";
        hand.handLongDescription = "4 pungs and a pair of 1s & 9s in 2 or 3 suits";
        hand.handShortDescription = ReplaceColorsInShortDescription("G111! B999! G999! R999 11!");
        hand.handType = HandType.OnesNines;
        // Hand 50: four pungs and a pair, each of 1s or 9s. Each set uses the first number suit
        // tried that has such a group, taking 1s before 9s within it.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_XorY, new int[] {1,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_XorY, new int[] {1,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_XorY, new int[] {1,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_XorY, new int[] {1,9}, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_XorY, new int[] {1,9}, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //1357 #51
        hand = new Hand();
        hand.handNumber = 51;
        hand.handName = "One Is The Loneliest";
        hand.handLongDescription = "Pung of 1s in each suit, pung of Flowers, pair of  Winds";
        hand.handShortDescription = ReplaceColorsInShortDescription("G111! R111! B111! BLFFF WW!");
        hand.handType = HandType.OnesNines;
        // Hand 51: pungs of 1 in each number suit with jokers allowed, a Flower pung, and any
        // natural Wind pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] {1,1,1}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] {1,1,1}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] {1,1,1}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //1357 #52
        hand = new Hand();
        hand.handNumber = 52;
        hand.handName = "Nine Lives";
        hand.handLongDescription = "Pung of 9s in each suit, pung of Winds, pair of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("B999! R999! G999! BLEEE FF!");
        hand.handType = HandType.OnesNines;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] {9,9,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] {9,9,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] {9,9,9}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //1357 #53
        hand = new Hand();
        hand.handNumber = 53;
        hand.handName = "Start to Finish";
        hand.handLongDescription = "Kong of 1s in two suits, Pung of 9s in two suits";
        hand.handShortDescription = ReplaceColorsInShortDescription("B1111! G1111! R999! B999!");
        hand.handType = HandType.OnesNines;
        // Hand 53: the two 1 kongs must be in different suits, and so must the two 9 pungs. A 9
        // pung may share a suit with a 1 kong.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {1,1,1,1}, true));                  //B1111
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] {1,1,1,1}, true)); //G1111
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {9,9,9}, true));                     //R999
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[2], SetValueConditions.Specific, new int[] {9,9,9}, true));  //B999
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //1357 #54
        hand = new Hand();
        hand.handNumber = 54;
        hand.handName = "Grand Terminals";
        hand.handLongDescription = "Kong of 9s in two suits, Pung of 1s in two suits";
        hand.handShortDescription = ReplaceColorsInShortDescription("R9999! G9999! R111! B111!");
        hand.handType = HandType.OnesNines;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {9,9,9,9}, true));                  //R9999
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] {9,9,9,9}, true)); //G9999
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] {1,1,1}, true));                     //R111
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[2], SetValueConditions.Specific, new int[] {1,1,1}, true));  //B111
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Winds & Dragons #55
        hand = new Hand();
        hand.handNumber = 55;
        hand.handName = "The Latest NEWS";
        hand.handLongDescription = "NEWS NEWS NEWS, Pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLNNN EEE WWW SSS! RDD!");
        hand.handType = HandType.WindsDragons;
        // Hand 55: a pung of each Wind value with jokers allowed, then a natural Dragon value 2
        // pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1,1,1 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2,2,2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3,3,3 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2,2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Winds & Dragons #56
        hand = new Hand();
        hand.handNumber = 56;
        hand.handName = "Let It Snow";
        hand.handLongDescription = "SNOW SNOW SNOW Pair of Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLSSS NNN! BDDD! BLWWW! GDD!");
        hand.handType = HandType.WindsDragons;
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3,3,3 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2,2,2 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Winds & Dragons #57
        hand = new Hand();
        hand.handNumber = 57;
        hand.handName = "Life Is So Great!";
        hand.handLongDescription = "SEW SEW SEW G RRR 8";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLSSS EEE WWW! GD! RDDD! BL8!");
        hand.handType = HandType.WindsDragons;
        // Hand 57: Wind pungs, a Dragon value 2 pung, one natural Dragon value 1, and one 8 from
        // any number suit.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3,3,3 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1,1,1 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2,2,2 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2,2,2 }, true));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 8 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Winds & Dragons #58
        hand = new Hand();
        hand.handNumber = 58;
        hand.handName = "Slaying Dragons";
        hand.handLongDescription = "Pung of each Dragon, NEWS and one Wind paired";
        hand.handShortDescription = ReplaceColorsInShortDescription("RDDD! GDDD! BDDD! BLNEEWS!");
        hand.handType = HandType.WindsDragons;
        // Hand 58: the four single Winds come first without jokers. The Dragon pungs may use
        // jokers, and one extra Wind of the lowest value left forms the pair.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] {0,1,2,3}, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] {0,0,0}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] {2,2,2}, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] {1,1,1}, true));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Winds & Dragons #59
        hand = new Hand();
        hand.handNumber = 59;
        hand.handName = "Sail Along With Nadine";
        hand.handLongDescription = "4 pungs and a pair of Winds and/or Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLWWW SSS! BDDD! GDDD! BLEE!");
        hand.handType = HandType.WindsDragons;
        // Hand 59: each set takes the lowest Wind or Dragon group that is large enough. Only the
        // final pair forbids jokers.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind}, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind}, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind}, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind}, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.SuitXorY, new Suit[] { Suit.Dragon, Suit.Wind }, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Winds & Dragons #60
        hand = new Hand();
        hand.handNumber = 60;
        hand.handName = "North vs South";
        hand.handLongDescription = "Pungs of North and South, kong of 2 Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLNNN SSS! GDDDD! BDDDD!");
        hand.handType = HandType.WindsDragons;
        // Hand 60: two Dragon kongs of any values. Each takes the lowest Dragon value with four
        // tiles left, so both kongs share a value only if eight such tiles are present.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 3,3,3 }, true));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Winds & Dragons #61
        hand = new Hand();
        hand.handNumber = 61;
        hand.handName = "Coastal Dragons";
        hand.handLongDescription = "Pungs of East and West, kong of 2 Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLEEE WWW! RDDDD! GDDDD!");
        hand.handType = HandType.WindsDragons;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1,1,1 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2,2,2 }, true));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Flowers #62
        hand = new Hand();
        hand.handNumber = 62;
        hand.handName = "Field of Bamboo";
        hand.handLongDescription = "Kong of Flowers, kong of 1 Bam, kong of 9 Bam, pair of Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLFFFF! G1111 9999 DD!");
        hand.handType = HandType.Flowers;
        // Hand 62: a Flower kong, then 1,1,1,1,9,9,9,9 in Bam as one eight-tile set with jokers,
        // then a natural Dragon value 1 pair.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(8, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 1,1,1,1,9,9,9,9 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1,1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Flowers #63
        hand = new Hand();
        hand.handNumber = 63;
        hand.handName = "Ivy's Flowers";
        hand.handLongDescription = "Kong of Flowers, kong of 1 Crak, kong of 9 Crak, pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLFFFF! R1111 9999 DD!");
        hand.handType = HandType.Flowers;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(8, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 1,1,1,1,9,9,9,9 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2,2 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Flowers #64
        hand = new Hand();
        hand.handNumber = 64;
        hand.handName = "Oh! I got a Flower!";
        hand.handLongDescription = "Kong of Flowers, kong of 1 Dot, kong of 9 Dot, pair of White Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLFFFF! B1111 9999 DD!");
        hand.handType = HandType.Flowers;
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(8, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 1,1,1,1,9,9,9,9 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0, 0 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 10;
        hands.Add(hand);

        //Flowers #65
        hand = new Hand();
        hand.handNumber = 65;
        hand.handName = "Flower Bomb";
        hand.handLongDescription = "Pung and pair of Flowers, pung of same number in each suit";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLFFF FF! B555! R555! G555!");
        hand.handType = HandType.Flowers;
        // Hand 65: the same three pungs as hand 13, then a Flower pung that may use jokers and a
        // Flower pair that may not.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.BamCrakOrDot, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.SameAsSetX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.DifferentToSetXYZ, new Set[] { hand.sets[0], hand.sets[1]}, SetValueConditions.SameAsSetX, hand.sets[0], true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Paper Hands #66
        hand = new Hand();
        hand.handNumber = 66;
        hand.handName = "Happy Halloween";
        hand.handLongDescription = "1 0 3 1 in two suits, WEEN, pair of Red Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("B1031! G1!B0!G31! BLWEEN! RDD!");
        hand.handType = HandType.Dates;
        // Hand 66: Specific claims one tile per listed value, here 1, 3 and 1, three tiles in
        // total. They come from the first number suit holding them; nTilesInSet is not read by
        // that branch.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.BamCrakOrDot, SetValueConditions.Specific, new int[] { 1,3,1 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.DifferentToSetXYZ, hand.sets[0], SetValueConditions.Specific, new int[] { 1,3,1 }, false));
        // One tile each of Wind values 2, 1, 1 and 0.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 2,1,1,0 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 2,2 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0,0 }, false));
        hand.isExposed = false;
        hand.points = 30;
        hands.Add(hand);

        //Paper Hands #67
        hand = new Hand();
        hand.handNumber = 67;
        hand.handName = "Merry Christmas";
        hand.handLongDescription = "1 2 2 5 in Craks and Bams, pung of Norths, pung of White Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("R1225! G1225! BLNNN! BDDD!");
        hand.handType = HandType.Dates;
        // Hand 67: 1,2,2,5 in Crak and again in Bam, then pungs of Wind value 0 and Dragon value 0
        // that may use jokers.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 1,2,2,5 }, false));
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 1,2,2,5 }, false));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Paper Hands #68
        hand = new Hand();
        hand.handNumber = 68;
        hand.handName = "Fourth of July";
        hand.handLongDescription = "Pung of 4 Dots, pair of 7 Dots, pair of 4 Craks, Pung of 7 Craks, kong of Flowers";
        hand.handShortDescription = ReplaceColorsInShortDescription("B444 77! R44 777! BLFFFF!");
        hand.handType = HandType.Dates;
        // Hand 68: the Flower kong is matched first. In each suit the pung comes before the pair,
        // so pair tiles are sought after the pung tiles are claimed.
        hand.sets.Add(Set.CreateSet(4, SetSuitConditions.Specific, Suit.Flower, SetValueConditions.OfAKind_Any, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 7,7,7 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 4,4,4 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Crak, SetValueConditions.Specific, new int[] { 4,4 }, false));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dot, SetValueConditions.Specific, new int[] { 7,7 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);

        //Paper Hands #69
        hand = new Hand();
        hand.handNumber = 69;
        hand.handName = "St. Patty's Day";
        hand.handLongDescription = "Pung of White Dragons, pung of 3 Bam, pung of 1 Bam, pung of 7 Bam, pair Green Dragons";
        hand.handShortDescription = ReplaceColorsInShortDescription("BD!G317! BD!G317! BD!G317 DD!");
        hand.handType = HandType.Dates;
        // Hand 69: pungs of 1, 3 and 7 Bam and a Dragon value 0 pung, all allowing jokers, then a
        // natural Dragon value 1 pair.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 1,1,1 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 3,3,3 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Bam, SetValueConditions.Specific, new int[] { 7,7,7 }, true));
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0,0,0 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1, 1 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 5;
        hands.Add(hand);

        //Paper Hands #70
        hand = new Hand();
        hand.handNumber = 70;
        hand.handName = "Eggnog";
        hand.handLongDescription = "1 East, Pung of Green Dragons, 1 North, Pair of White Dragons, 12 25 217 in Craks and/or Bams";
        hand.handShortDescription = ReplaceColorsInShortDescription("BLE!GDD!BLN!BD!GD! G1!R2! G25! R2!BD!G1!R7!");
        hand.handType = HandType.Dates;
        // Hand 70: a Dragon pung and pair, two single Winds, then seven single tiles with fixed
        // values, each taken from Crak or Bam.
        hand.sets.Add(Set.CreateSet(3, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 1,1,1 }, true));
        hand.sets.Add(Set.CreateSet(2, SetSuitConditions.Specific, Suit.Dragon, SetValueConditions.Specific, new int[] { 0,0 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 1 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.Specific, Suit.Wind, SetValueConditions.Specific, new int[] { 0 }, false));
        // Each single tile comes from the first of Crak or Bam tried that has that value, so the
        // seven may mix the two suits freely.
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 1 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 2 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 2 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 5 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 2 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 1 }, false));
        hand.sets.Add(Set.CreateSet(1, SetSuitConditions.SuitXorY, new Suit[] { Suit.Crak, Suit.Bam}, SetValueConditions.Specific, new int[] { 7 }, false));
        hand.isExposed = true;
        hand.canContainJokers = true;
        hand.points = 15;
        hands.Add(hand);


        // handIndex is each hand's position in hands, assigned after all hands are added. When
        // hands starts empty, it equals handNumber minus one.
        for (int i = 0; i < hands.Count; i++)
        {
            hands[i].handIndex = i;
        }
    }
}
