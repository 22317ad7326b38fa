/*
 * Drives one tile in the store catalog. SetItemInfo fills the tile from a CustomItem with its
 * icon, localized name, sale tag, highlight sprite, category and owned badge, and a click passes
 * the item to the shared StoreSelectedItem. The icon, label and owned badge are siblings found by
 * name under the parent transform, so that layout is required. Start caches StoreSelectedItem and
 * the scroll limits and resizes the collider. SetItemInfo may run before Start, so it looks up
 * StoreSelectedItem itself when needed. Static helpers map an item to its armor or weapon tab
 * without needing a tile.
 */
using UnityEngine;

public class CatalogItem : MonoBehaviour
{
    public string ItemName;
    public string ItemDisplayName;
    public e_EquipmentType ItemType;
    public int TempStoreGroup;
    public CustomItem MyItem;
    /// <summary>
    /// Icon sprite whose atlas, sprite name, size, depth and position the highlight copies.
    /// </summary>
    public Transform Textureinside;
    /// <summary>
    /// Optional highlight sprite; when null, SetItemInfo skips building it.
    /// </summary>
    public GameObject AugmentGrey;

    /// <summary>
    /// Scroll limits; these defaults hold only until Start copies the values from the
    /// StoreHorizontalScrollPanel.
    /// </summary>
    float MinX = -200;
    float MaxX = -20;
    bool IsTouched;
    GameObject CatalogPanelObj;
    /// <summary>
    /// Set by SetOwnedIcon and handed to StoreSelectedItem on click, so it reflects the last
    /// SetItemInfo or RefreshOwnedIcon call.
    /// </summary>
    Player.E_ITEM_OWNED IsOwned;
    StoreSelectedItem SelectedItem;
    /// <summary>
    /// Only one of these two is assigned per item: ClassType for non-weapons, WeaponClassType for
    /// weapons.
    /// </summary>
    ItemClassButton.CLASSTYPE ClassType;
    WeaponClassButton.CLASSTYPE WeaponClassType;
    Rect SpriteRect;

    public UILabel SaleLabel;


    void OnClick()
    {
        // Requires SelectedItem, which Start or SetItemInfo fills in.
        SelectedItem.SetItem(MyItem, IsOwned, SpriteRect);
       
        
    }
    


	/// <summary>
	/// The pressed flag is ignored, so the toggle runs on both press and release.
	/// </summary>
	void OnPress(bool pressed)
	{
        SelectedItem.MyVigilante.ToggleVigilanteRotation();
	}

    private void SetIcon(string _icon)
    {
        // The icon is a sibling named ItemIcon, not this object; MakePixelPerfect sizes it to its
        // sprite, with collider auto-resizing turned off.
        UISprite Icon = transform.parent.Find("ItemIcon").GetComponent<UISprite>();
        Icon.spriteName = _icon;
        Icon.autoResizeBoxCollider = false;
        Icon.MakePixelPerfect();

        // Set Box Collider
        BoxCollider BoxCol = this.gameObject.GetComponent<BoxCollider>();
        // These collider values and the ones set in Start overwrite each other, so whichever of
        // SetIcon and Start runs last decides the hit area.
        BoxCol.center = new Vector3(0,-30,0);
        BoxCol.size = new Vector3(150,160,0);
    }

    private void SetText(string _text)
    {
        transform.parent.Find("Label").GetComponent<UILabel>().text = _text;
    }



    public ItemClassButton.CLASSTYPE GetClassType()
    {
        return ClassType;
    }

    public WeaponClassButton.CLASSTYPE GetWeaponClassType()
    {
        return WeaponClassType;
    }

    /// <summary>
    /// Any weapon type other than the three listed, including Bludgeon_Large, falls through to
    /// LongBlunt.
    /// </summary>
    public static WeaponClassButton.CLASSTYPE GetClassTypeFromWeapon(CustomItem _item_info)
    {
        switch(_item_info.m_ArmorWeaponsDatabase.m_weaponType)
        {
            case CustomItem.WeaponType.Sharp_Short:
                return WeaponClassButton.CLASSTYPE.ShortSharp;
            case CustomItem.WeaponType.Bludgeon_Short:
                return WeaponClassButton.CLASSTYPE.ShortBlunt;
            case CustomItem.WeaponType.Sharp_Large:
                return WeaponClassButton.CLASSTYPE.LongSharp;
            default:
                return WeaponClassButton.CLASSTYPE.LongBlunt;
        }
    }

    public static ItemClassButton.CLASSTYPE GetClassTypeFromItem(CustomItem _item_info)
    {

        // Get our tab
        if(_item_info.type == CustomItem.ItemType.Head)
        { 
            if(_item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Hair)
            {
                return ItemClassButton.CLASSTYPE.HAIR;
            }
            else if(_item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Beard)
            {
                return ItemClassButton.CLASSTYPE.BEARD;
            }
            else if(_item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Skin || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Earrings 
                || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Glasses || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Mouth)
            {
                return ItemClassButton.CLASSTYPE.FACE;
            }
            else if(_item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Helmet)
            {
                return ItemClassButton.CLASSTYPE.HELMET;
            }
        }
        // Head items whose HeadType matches none of the four checks fall through to this body-part
        // switch, as do all non-head items.
        switch(_item_info.m_ArmorWeaponsDatabase.m_BodyPartType)
        {
            case CustomItem.BodyPartType.Arms:
                return ItemClassButton.CLASSTYPE.ARMS;
                
            case CustomItem.BodyPartType.Pants:
                return ItemClassButton.CLASSTYPE.LEGS;
                
            case CustomItem.BodyPartType.Torso:
                return ItemClassButton.CLASSTYPE.TORSO;
                
            // Body parts other than arms, pants and torso map to HELMET here.
            default:
                return ItemClassButton.CLASSTYPE.HELMET;

        }

    }

    public void SetItemInfo(CustomItem _item_info)
    {
        MyItem = _item_info;
        SetIcon(MyItem.m_ArmorWeaponsDatabase.m_imageIcon);
        // The name is localized through LanguageManager; ItemDisplayName keeps that localized
        // text, while ItemName keeps the asset name.
        SetText(LanguageManager.GetText(MyItem.m_ArmorWeaponsDatabase.m_nameLanguage));
        ItemDisplayName = LanguageManager.GetText(MyItem.m_ArmorWeaponsDatabase.m_nameLanguage);
        ItemName = MyItem.name;

        if (AugmentGrey != null)
        {
            // Get sprite component
            UISprite CurrentSprite = AugmentGrey.GetComponent<UISprite>();

            // Get icon ready
            UISprite MyIcon = Textureinside.gameObject.GetComponent<UISprite>();

            // The highlight starts on the icon's atlas and switches to the StoreSelectedItem
            // highlight atlas when one is set; the sprite name comes from the icon either way.
            CurrentSprite.atlas = MyIcon.atlas;
            if(SelectedItem == null)
            SelectedItem = Object.FindObjectOfType(typeof(StoreSelectedItem)) as StoreSelectedItem;
            if(SelectedItem.HighlightAtlas != null)
            CurrentSprite.atlas = SelectedItem.HighlightAtlas;
            CurrentSprite.spriteName = MyIcon.spriteName;
            CurrentSprite.height = MyIcon.height;
            CurrentSprite.width = MyIcon.width;
            // One depth below the icon, so the yellow copy draws behind it.
            CurrentSprite.depth = MyIcon.depth - 1;
            CurrentSprite.color = Color.yellow;
            AugmentGrey.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            // Get Position 
            AugmentGrey.transform.localPosition = Textureinside.transform.localPosition;
            // A ping-pong tween between scale 1 and 1.2 makes the highlight pulse whenever it is
            // visible.
            TweenScale MyTween = AugmentGrey.AddComponent<TweenScale>();
            
            MyTween.from = new Vector3(1, 1, 1);
            MyTween.to = new Vector3(1.2f,1.2f,1.2f);
            MyTween.style = UITweener.Style.PingPong;
            MyTween.PlayForward();

            // Left hidden until something activates it; the tween is already set up by then.
            AugmentGrey.SetActive(false);
        }
        // Set item SaleLabel text as the Item name
        if (ItemDisplayName == "Butterfly Knife" ||
            ItemDisplayName == "Crowbar" ||
            ItemDisplayName == "Night Stick" ||
            ItemDisplayName == "Fire Axe")
        {
            // Sale tags are chosen by exact match on the localized display name; an item matching
            // none of these names keeps whatever SaleLabel already shows.
            SaleLabel.text = "Nolan's choice";
        }
        else if (ItemDisplayName == "Kunai" ||
            ItemDisplayName == "Brick Smasher" ||
            ItemDisplayName == "Stop sign" ||
            ItemDisplayName == "Pick Axe")
        {
            SaleLabel.text = "Best Deal";
        }
        else if (ItemDisplayName == "Hockey Stick")
        {
            SaleLabel.text = "40% Off";
        }
        else if (ItemDisplayName == "Bat")
        {
            SaleLabel.text = "25% Off";
        }

        // Get our tab	
        if(MyItem.type != CustomItem.ItemType.Weapon)
        {
            // Same head mapping as GetClassTypeFromItem, with the Head check repeated in each
            // branch.
            if(_item_info.type == CustomItem.ItemType.Head && _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Hair)
            {
                ClassType = ItemClassButton.CLASSTYPE.HAIR;
            }
            else if(_item_info.type == CustomItem.ItemType.Head && _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Beard)
            {
                ClassType = ItemClassButton.CLASSTYPE.BEARD;
            }
            else if(_item_info.type == CustomItem.ItemType.Head && (_item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Earrings
                || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Glasses || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Mouth
                || _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Skin))
            {
                ClassType = ItemClassButton.CLASSTYPE.FACE;
            }
            else if(_item_info.type == CustomItem.ItemType.Head && _item_info.m_ArmorWeaponsDatabase.m_HeadType == CustomItem.HeadType.Helmet)
            {
                ClassType = ItemClassButton.CLASSTYPE.HELMET;
            }
            else
            {
                // Unlike GetClassTypeFromItem, other body parts assign nothing here, so ClassType
                // keeps its previous value.
                switch(_item_info.m_ArmorWeaponsDatabase.m_BodyPartType)
                {
                    case CustomItem.BodyPartType.Arms:
                        ClassType = ItemClassButton.CLASSTYPE.ARMS;
                        break;
                    case CustomItem.BodyPartType.Pants:
                        ClassType = ItemClassButton.CLASSTYPE.LEGS;
                        break;
                    case CustomItem.BodyPartType.Torso:
                        ClassType = ItemClassButton.CLASSTYPE.TORSO;
                        break;
                }
            }
            
        }
        else // WEAPON
        {
            // Only the four listed weapon types set WeaponClassType; any other keeps the previous
            // value.
            switch(_item_info.m_ArmorWeaponsDatabase.m_weaponType)
            {
                case CustomItem.WeaponType.Sharp_Short:
                    WeaponClassType = WeaponClassButton.CLASSTYPE.ShortSharp;
                    break;
                case CustomItem.WeaponType.Bludgeon_Short:
                    WeaponClassType = WeaponClassButton.CLASSTYPE.ShortBlunt;
                    break;
                case CustomItem.WeaponType.Sharp_Large:
                    WeaponClassType = WeaponClassButton.CLASSTYPE.LongSharp;
                    break;
                case CustomItem.WeaponType.Bludgeon_Large:
                    WeaponClassType = WeaponClassButton.CLASSTYPE.LongBlunt;
                    break;
            }
        }

        // Get Owned state
        SetOwnedIcon(Player.Owns(MyItem));
    }

    /// <summary>
    /// Re-reads ownership from Player for the current MyItem without touching the icon, text or
    /// tabs; MyItem must already be set by SetItemInfo.
    /// </summary>
    public void RefreshOwnedIcon()
    {
        SetOwnedIcon(Player.Owns(MyItem));
    }

    private void SetOwnedIcon(Player.E_ITEM_OWNED _owned_icon)
    {
        IsOwned = _owned_icon;
        // Owned shows Icon_Owned, equipped shows Icon_Equipped, and every other state hides the
        // badge sprite.
        switch(_owned_icon)
        {
            case Player.E_ITEM_OWNED.ITEM_OWNED:
                transform.parent.Find("OwnedIcon").GetComponent<UISprite>().spriteName = "Icon_Owned";
                transform.parent.Find("OwnedIcon").GetComponent<UISprite>().enabled = true;
                break;
            case Player.E_ITEM_OWNED.ITEM_EQUIPPED:
                transform.parent.Find("OwnedIcon").GetComponent<UISprite>().spriteName = "Icon_Equipped";
                transform.parent.Find("OwnedIcon").GetComponent<UISprite>().enabled = true;
                break;
            default:
                transform.parent.Find("OwnedIcon").GetComponent<UISprite>().enabled = false;
                break;
        }
    }

	void Start ()
	{
        // The catalog panel is the grandparent: this object's parent holds the icon and labels,
        // and that parent's parent is the panel.
        CatalogPanelObj = gameObject.transform.parent.transform.parent.gameObject;
        // Takes the first StoreHorizontalScrollPanel found in the scene, whose MinX and MaxX
        // replace the field defaults.
        StoreHorizontalScrollPanel MyScroll = Object.FindObjectOfType(typeof(StoreHorizontalScrollPanel)) as StoreHorizontalScrollPanel;
        MinX = MyScroll.MinX;
        MaxX = MyScroll.MaxX;
        SelectedItem = Object.FindObjectOfType(typeof(StoreSelectedItem)) as StoreSelectedItem;

        // Set Box Collider
        BoxCollider BoxCol = this.gameObject.GetComponent<BoxCollider>();
        BoxCol.center = new Vector3(0,-10,0);
        BoxCol.size = new Vector3(155,170,0);
        transform.localScale = new Vector3(1,1,1);
	}

}
