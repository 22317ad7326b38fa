// The store prefabs: a catalogue tile (Prefabs/Store/CatalogItem for the outfit, CatalogWeapon for
// weapons) with the children CatalogItem looks up beside its icon.
using UnityEngine;

public static partial class Prefabs
{
    static partial void RegisterStores()
    {
        Engine.RegisterAsset("Prefabs/Store/CatalogItem", () => CatalogTile("CatalogItem"));
        Engine.RegisterAsset("Prefabs/Store/CatalogWeapon", () => CatalogTile("CatalogWeapon"));
    }

    static GameObject CatalogTile(string name)
    {
        var tile = new GameObject(name);
        var icon = new GameObject("ItemIcon");
        icon.transform.parent = tile.transform;
        icon.AddComponent<UISprite>();
        icon.AddComponent<BoxCollider>();
        icon.AddComponent<UIDragScrollView>();
        CatalogItem item = icon.AddComponent<CatalogItem>();
        item.Textureinside = icon.transform;
        foreach (string child in new[] { "Label", "SaleLabel", "OwnedIcon", "AugmentGrey" })
        {
            var go = new GameObject(child);
            go.transform.parent = tile.transform;
            if (child.EndsWith("Label")) go.AddComponent<UILabel>(); else go.AddComponent<UISprite>();
        }
        item.SaleLabel = tile.transform.Find("SaleLabel").GetComponent<UILabel>();
        item.AugmentGrey = tile.transform.Find("AugmentGrey").gameObject;
        return tile;
    }
}
