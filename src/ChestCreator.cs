/*
 * Describes a chest as an asset: its prices, fixed rewards and the tuning for random rewards. Coin
 * and Item draw a new random value on every read, and GetItems splits itemCount items between
 * shields and goal blockers. Both GetCharacterCard overloads turn the character roster into card
 * counts per character. One character, either passed in or drawn at random, gets
 * guaranteedCharacterCards. Common, Rare and Epic chests then add one, two or three other distinct
 * characters, and any other chest type adds none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[System.Serializable]
[CreateAssetMenu(fileName = "Chest", menuName = "ScriptableObjects/CreateChest", order = 5)]
public class ChestCreator : ScriptableObject {
    public chestType type;
    public string chestName;
    public int keyCost;
    public int gemCost;
    public int gems;
    [SerializeField]
    private int coin;

    /// <summary>
    /// Each read draws a float between coin minus and coin plus the tolerance share, then truncates
    /// it. For example, coin 100 with 0.1 gives 90 to 110, and two reads can differ.
    /// </summary>
    public int Coin { get { return (int)UnityEngine.Random.Range((coin - (coin * coinTelorancePercentage)), (coin + (coin * coinTelorancePercentage))); } }
    public int itemCount;
    public int energyDrink;
    /// <summary>
    /// Integer Random.Range excludes its upper bound, so this is an even draw between the two item
    /// kinds, made again on every read.
    /// </summary>
    public ItemName Item { get { if (UnityEngine.Random.Range(0, 2) == 0) return ItemName.Shield; else return ItemName.GoalBlocker; } }
    public int magazine;
    public int ownMagazine;

    [Range(0,1)]
    public float coinTelorancePercentage = 0.1f;
    //Main Props
    public Sprite lid;
    public Sprite body;

    //Cards Non Static
    public int characterCard;
    
    //Cards Static
    public int guaranteedCharacterCards;

    [Header("Character Card Placeholder")]
    public int cardPlaceHolderB;
    public int cardPlaceHolderC;
    public int cardPlaceHolderD;



    /// <summary>
    /// Counts itemCount separate draws per kind, and only kinds that were drawn appear as keys. An
    /// itemCount of 0 or less returns an empty dictionary, while 3 might give Shield 2 and
    /// GoalBlocker 1.
    /// </summary>
    public Dictionary<ItemName, int> GetItems()
    {
        List<ItemName> itemTypes = new List<ItemName>();
        itemTypes.Add(ItemName.Shield);
        itemTypes.Add(ItemName.GoalBlocker);
        Dictionary<ItemName, int> items = new Dictionary<ItemName, int>();

        for (int i = 0;i<itemCount;i++)
        {
            int random = UnityEngine.Random.Range(0, itemTypes.Count);
            if(!items.ContainsKey(itemTypes[random]))
            {
                items.Add(itemTypes[random], 1);
            }
            else
            {
                items[itemTypes[random]] += 1;
            }
        }

        return items;

    }
    /// <summary>
    /// Nicknames in the roster must be distinct, since Dictionary.Add throws on a repeated key. The
    /// roster must also hold at least one, two or three characters besides the owner, because
    /// indexing an empty list throws.
    /// </summary>
    public Dictionary<CharacterName,int> GetCharacterCard(CharactersScriptableObject characters,CharacterName chestOwner)
    {
        var cardTypes = characters.characters.Select(c => c.characterNickName).ToList();
        Dictionary<CharacterName,int> cards =  new Dictionary<CharacterName, int>();
        

        cards.Add(chestOwner, guaranteedCharacterCards);
        // Where drops every copy of the owner, so no later pick can collide with the owner's
        // entry.
        cardTypes = cardTypes.Where(c => c != chestOwner).ToList();
        CharacterName placeHolderB = CharacterName.Defult;
        CharacterName placeHolderC = CharacterName.Defult;
        CharacterName placeHolderD = CharacterName.Defult;

        int rand = UnityEngine.Random.Range(0, cardTypes.Count);


        switch (type)
        {
            case chestType.Common:
                
                placeHolderB = cardTypes[rand];
                cards.Add(placeHolderB, cardPlaceHolderB);
                break;
            case chestType.Rare:
                placeHolderB = cardTypes[rand];
                cards.Add(placeHolderB, cardPlaceHolderB);
                // Removing the pick keeps the next draw from choosing the same character again.
                cardTypes.Remove(placeHolderB);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderC = cardTypes[rand];
                cards.Add(placeHolderC, cardPlaceHolderC);
                break;
            case chestType.Epic:
                placeHolderB = cardTypes[rand];
                // Integer Range excludes its top, so B gets 3 to 14 cards.
                int cardsB = UnityEngine.Random.Range(3, 15);
                cards.Add(placeHolderB, cardsB);
                cardTypes.Remove(placeHolderB);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderC = cardTypes[rand];
                // C gets 3 to 17 minus B, so B plus C never exceeds 17. For example, B 14 leaves C
                // exactly 3.
                int cardsC = UnityEngine.Random.Range(3, (17-cardsB)+1);
                cards.Add(placeHolderC, cardsC);
                cardTypes.Remove(placeHolderC);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderD = cardTypes[rand];
                // D takes whatever remains of the guaranteed count, e.g. guaranteed 20 with B 9
                // and C 5 gives D 6, while the first character keeps its own guaranteed entry.
                int cardsD = guaranteedCharacterCards - cardsB-cardsC;
                cards.Add(placeHolderD, cardsD);
                break;
            default:
                break;
        }

        return cards;
    }
    /// <summary>
    /// Works the same as the overload above, except the guaranteed character is drawn from the
    /// whole roster instead of being passed in.
    /// </summary>
    public Dictionary<CharacterName,int> GetCharacterCard(CharactersScriptableObject characters)
    {
        var cardTypes = characters.characters.Select(c => c.characterNickName).ToList();
        Dictionary<CharacterName, int> cards = new Dictionary<CharacterName, int>();
        int rand = UnityEngine.Random.Range(0, cardTypes.Count);
        
        CharacterName placeHolderA = cardTypes[rand];
        cards.Add(placeHolderA, guaranteedCharacterCards);
        cardTypes = cardTypes.Where(c => c != placeHolderA).ToList();
        CharacterName placeHolderB = CharacterName.Defult;
        CharacterName placeHolderC = CharacterName.Defult;
        CharacterName placeHolderD = CharacterName.Defult;



        rand = UnityEngine.Random.Range(0, cardTypes.Count);
        switch (type)
        {
            case chestType.Common:
                
                placeHolderB = cardTypes[rand];
                cards.Add(placeHolderB, cardPlaceHolderB);
                break;
            case chestType.Rare:
                placeHolderB = cardTypes[rand];
                cards.Add(placeHolderB, cardPlaceHolderB);
                cardTypes.Remove(placeHolderB);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderC = cardTypes[rand];
                cards.Add(placeHolderC, cardPlaceHolderC);
                break;
            case chestType.Epic:
                placeHolderB = cardTypes[rand];
                int cardsB = UnityEngine.Random.Range(3, 15);
                cards.Add(placeHolderB, cardsB);
                cardTypes.Remove(placeHolderB);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderC = cardTypes[rand];
                int cardsC = UnityEngine.Random.Range(3, (17-cardsB)+1);
                cards.Add(placeHolderC, cardsC);
                cardTypes.Remove(placeHolderC);
                rand = UnityEngine.Random.Range(0, cardTypes.Count);
                placeHolderD = cardTypes[rand];
                int cardsD = guaranteedCharacterCards - cardsB-cardsC;
                cards.Add(placeHolderD, cardsD);
                break;
            default:
                break;
        }

        return cards;
    }
}
