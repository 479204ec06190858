/*
 * Static lookup tables for character wear and levels. A wear type and item id map to a slot name,
 * an atlas path and an item name, and a zero-based level maps to a prefab name. Every switch below
 * falls back to an empty string or an empty array for WearType.None or any unmatched input rather
 * than throwing.
 */
using UnityEngine;


public class CharacterConfigs{
    public enum WearType{
        None,
        Hat,
        Clothes,
        Decoration
    }

	/// <summary>
	/// Indexed by zero-based level. All six entries hold the same prefab name, so every valid level
	/// resolves to it.
	/// </summary>
	public static string[] CharacterInLevels = new string[] { "common_character", "common_character", "common_character", "common_character", "common_character", "common_character"};
	/// <summary>
	/// Named character states stored as strings. The three Default variants map to default,
	/// default2 and default3.
	/// </summary>
	public const string Blower="blower";
	public const string Carry="carry";
	public const string CarryAndJump="carryandjump";
	public const string CarryAndJump2="carryandjump2";
	public const string Default="default";
	public const string DefaultStatic="default2";
	public const string DefaultCloseMouth="default3";
	public const string Dizzy="dizzy";
	public const string Dizzy2="dizzy2";
	public const string Eat="eat";
	public const string Happy="happy";
	public const string Left1="left_1";
	public const string Left2="left_2";
	public const string Right1="right_1";
	public const string Right2="right_2";
	public const string Scare="scare";
	public const string Seefood="seefood";
	public const string Sleep="sleep";
	public const string TakeHeight="takeheight";
	public const string Trying="trying";
	public const string Walk="walk";
	public const string Walkandsit="walkandsit";
	public const string Walkandsit2="walkandsit2";

    /// <summary>
    /// Slot names returned by getSlotName and getSlotNames. Hat and Clothes each have a single
    /// slot, while decoration items are spread over the four decoration slots by id.
    /// </summary>
    public const string Hat = "hat_1";
    public const string Clothes = "cloth_1";
    public const string Glasses = "decoration_2";
    public const string Bowknot = "decoration_3";
    public const string SmallNecklace = "decoration_6";
    public const string BigNecklace = "decoration_7";

    public const string ClothesAtlasAssetFile = "clothes/cloth_Atlas";
    public const string HatsAtlasAssetFile = "hats/hat_Atlas";
    public const string DecosAtlasAssetFile = "decoretions/decoration_Atlas";

    /// <summary>
    /// Returns the prefab name for a zero-based level. An index outside the table is logged and
    /// returns an empty string; with six entries, both 6 and -1 do this.
    /// </summary>
    public static string getPrefabByLevel(int level){
        if (level < 0 || level >= CharacterInLevels.Length){
            Debug.Log("level not found :" + level);
            return string.Empty;
        }
        return CharacterInLevels[level];
    }

    /// <summary>
    /// Hat and Clothes ignore wearId. Decoration ids pick a slot by rising thresholds: below 18
    /// (negative ids included) gives Glasses, 18 to 19 Bowknot, 20 to 21 SmallNecklace, and 22 or
    /// more BigNecklace. For example, id 19 fails the first test and passes the second, giving
    /// Bowknot.
    /// </summary>
    public static string getSlotName(WearType wearType,int wearId){
        if (wearType == WearType.Hat)
            return Hat;
        else if (wearType == WearType.Clothes)
            return Clothes;
        else if (wearType == WearType.Decoration){
            if (wearId < 18)
                return Glasses;
            else if (wearId < 20)
                return Bowknot;
            else if (wearId < 22)
                return SmallNecklace;
            else
                return BigNecklace;
        }
        return string.Empty;
    }

    /// <summary>
    /// Lists every slot a wear type can take, in the same order as the thresholds in getSlotName. A
    /// new array is built on each call, and it is empty for None.
    /// </summary>
    public static string[] getSlotNames(WearType wearType){
        switch(wearType){
            case WearType.Hat:
                return new string[] { Hat };
            case WearType.Clothes:
                return new string[] { Clothes };
            case WearType.Decoration:
                return new string[] { Glasses, Bowknot, SmallNecklace, BigNecklace };
            default:
                break;
        }
        return new string[] { };
    }

    public static string getAtlasAssetFile(WearType wearType){
        string atlasAssetFile = string.Empty;
        switch (wearType)
        {
            case WearType.Clothes:
                atlasAssetFile = ClothesAtlasAssetFile;
                break;
            case WearType.Hat:
                atlasAssetFile = HatsAtlasAssetFile;
                break;
            case WearType.Decoration:
                atlasAssetFile = DecosAtlasAssetFile;
                break;
            default:
                break;
        }
        return atlasAssetFile;
    }

    /// <summary>
    /// Joins the type prefix and the id, so Hat with id 3 gives hat_3. None gives an empty string.
    /// </summary>
    public static string getWearPath(WearType wearType, int id){
        string path = string.Empty;
        switch (wearType)
        {
            case WearType.Clothes:
                path = "cloth_" + id;
                break;
            case WearType.Hat:
                path = "hat_" + id;
                break;
            case WearType.Decoration:
                path = "decoration_" + id;
                break;
            default:
                break;
        }
        return path;
    }
}
