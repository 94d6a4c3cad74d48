using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Chow set.
/// This set type holds a combination of 3 tiles that can be used for possible chow combinations for potential callable tiles.
/// tilesRepresented allows access to the SimpleTile combination.
/// actualTiles allows access to the 3 actual tiles. Adjusting if they are a Joker or needed.
/// </summary>
[System.Serializable]
public class ChowSet 
{

    public SimpleTile[] tilesRepresented;
    public Tile[] actualTiles;
    public bool isValid = false;
    
    public ChowSet(Tile _tile1, SimpleTile _tile1Simple, Tile _tile2, SimpleTile _tile2Simple, Tile _tile3, SimpleTile _tile3Simple)
    {

        // If 1 tile is null, this set is invalid.
        if (_tile1 == null || _tile2 == null || _tile3 == null)
        {
            isValid = false;
        }
        else
        {
            isValid = true;
        }


        if (isValid)
        {
            // actualTiles and tilesRepresented share index order: entry i of one matches entry i
            // of the other.
            actualTiles = new Tile[] { _tile1, _tile2, _tile3 };

            tilesRepresented = new SimpleTile[] { _tile1Simple, _tile2Simple, _tile3Simple };
            

        }
       
        
    }


}
