/*
 * Describes one enemy look as a set of tint colors plus string identifiers for textures, meshes
 * and a prefab, and serves a shared catalog of these definitions read from a Resources asset. The
 * catalog is loaded lazily on first access through the private Variations property, and every
 * public static accessor goes through it, so callers need no setup call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EnemyMaterialDef
{
    // Name
    public string name = string.Empty;

    // Colors
    public Color chestColor = Color.white;
    public Color bottomColor = Color.white;
    public Color hairColor = Color.white;
    public Color skinColor = Color.white;
    public Color shoesColor = Color.white;
    public Color beardTextureColor = Color.white;

    // Materials & Textures
    public string baseEnemyId;
    public string variationId;

    public string mainTexture;
    public string alphaTexture;
    public string beardTexture;

    public string hairObj;
    public string beardObj;

    public string enemyPrefab;

    public EnemyMaterialDef()
    {
    }

    /// <summary>
    /// Copies each field; the colors are structs and the strings are immutable, so the copy can be
    /// edited without touching the source.
    /// </summary>
    public EnemyMaterialDef(EnemyMaterialDef other)
    {
        name = other.name;

        chestColor = other.chestColor;
        bottomColor = other.bottomColor;
        hairColor = other.hairColor;
        skinColor = other.skinColor;
        shoesColor = other.shoesColor;
        beardTextureColor = other.beardTextureColor;

        baseEnemyId = other.baseEnemyId;
        variationId = other.variationId;

        mainTexture = other.mainTexture;
        alphaTexture = other.alphaTexture;
        beardTexture = other.beardTexture;

        hairObj = other.hairObj;
        beardObj = other.beardObj;

        enemyPrefab = other.enemyPrefab;
    }

    private static EnemyMaterialDefStorage variations = null;
    private static EnemyMaterialDefStorage Variations
    {
        get
        {
            // A failed load leaves the field null, so the next access tries again.
            if (variations == null) Load();
            return variations;
        }
    }

    public static List<EnemyMaterialDef> VariationList
    {
        get
        {
            // A new list is returned, but it holds the same definition objects as the catalog.
            return new List<EnemyMaterialDef>(Variations.definitions);
        }
    }

    public static List<string> VariationNamesList
    {
        get
        {
            return Variations.definitions.Select(v => v.name).ToList();
        }
    }

    private static void Load()
    {
        variations = Resources.Load("EnemyMaterialDefs") as EnemyMaterialDefStorage;
    }

    /// <summary>
    /// Returns the first definition whose name matches exactly, or null when none does.
    /// </summary>
    public static EnemyMaterialDef GetVariation(string name)
    {
        var listVariations = new List<EnemyMaterialDef>(Variations.definitions);
        return listVariations.Find(v => v.name == name);
    }
}
