/*
 * Fills a store popup with four purchase offers for one consumable type, chosen by MyItemType and,
 * for grenades, by GrenadeType. Each time the window is enabled, OnEnable copies the type and
 * currency mode into every ConsumableBuyButton, then sets the header icon and name. It then calls
 * SetItemInfo once per slot with the price, pack size, sprite and localized text from the
 * Consumables data passed in through SetConsumables. UpdateQuantity refreshes the owned-count
 * label and asks the owning ConsumableStore to refresh its own labels. MyConsumables and MyStore
 * have to be set by ConsumableStore before the window is first enabled, since OnEnable and
 * UpdateQuantity use them directly.
 */
using UnityEngine;

public class ConsumableSaleWindow : MonoBehaviour {
    /// <summary>
    /// QuantityLabels, NameLabels, PriceLabels, Sprites and BuyButtons are parallel arrays: index i
    /// of each belongs to the same offer. OnEnable fills slots 0 to 3 through SetItemInfo, so each
    /// array needs at least four entries.
    /// </summary>
    public UILabel[] QuantityLabels = new UILabel[4];
    public UILabel[] NameLabels = new UILabel[4];
    public UILabel[] PriceLabels = new UILabel[4];
    public UISprite[] Sprites = new UISprite[4];
    /// <summary>
    /// Every entry must carry a ConsumableBuyButton component, because Start, OnEnable and
    /// SetItemInfo fetch it with GetComponent and use it at once. The loops run over
    /// BuyButtons.Length, so extra entries are linked and typed but never given an offer.
    /// </summary>
    public GameObject[] BuyButtons = new GameObject[4];

    /// <summary>
    /// Selects the branch that OnEnable and UpdateQuantity take; set it before the window is
    /// activated, since OnEnable reads it at that moment.
    /// </summary>
    public ConsumableBuyButton.ItemType MyItemType;
	/// <summary>
	/// Read only when MyItemType is Grenade: it picks the owned-count source, one of the six
	/// grenade price tables handled in OnEnable, and whether GroupSkeletons is shown.
	/// </summary>
	public DataCombatItems.CombatItemsType GrenadeType;

	public UISprite ItemSprite;
    /// <summary>
    /// Shows the owned count as text; both OnEnable and UpdateQuantity write it from
    /// DataCombatItems.current.
    /// </summary>
    public UILabel CurrentQuantitySprite;
    public UILabel CurrentItemName;

    /// <summary>
    /// One currency icon per slot; OnEnable indexes it with the same i as BuyButtons, so it must be
    /// at least as long as that array.
    /// </summary>
    public UISprite[] CurrencySprites = new UISprite[4];

    /// <summary>
    /// Set by ConsumableStore.Start before it can activate this window; UpdateQuantity calls into
    /// it.
    /// </summary>
    public ConsumableStore MyStore;

	/// <summary>
	/// Turned on only for the three Group_ grenade types and off in every other case OnEnable
	/// handles.
	/// </summary>
	public GameObject GroupSkeletons;

    /// <summary>
    /// Price and pack tables received through SetConsumables; every branch of OnEnable reads from
    /// it.
    /// </summary>
    Consumables MyConsumables;

    /// <summary>
    /// Passed on to every buy button and used to choose between the store_bills and store_gems
    /// currency icons; the prices come from the same tables either way.
    /// </summary>
    public bool isDiamonds = false;

	/// <summary>
	/// Rewrites only the owned-count label for the current type and leaves the offers as they are,
	/// then asks MyStore to refresh the labels of its ConsumableAddMoreButtons.
	/// </summary>
	public void UpdateQuantity()
	{
        switch (MyItemType)
        {
            // An ItemType without a case here leaves the label text as it was, but UpdateLabels
            // below still runs.
            case ConsumableBuyButton.ItemType.Health:
                CurrentQuantitySprite.text = DataCombatItems.current.m_HealthPacks.ToString();
                break;
            case ConsumableBuyButton.ItemType.Adrenaline:
                CurrentQuantitySprite.text = DataCombatItems.current.m_AdrenalinePacks.ToString();
                break;
            case ConsumableBuyButton.ItemType.Stamina:
                CurrentQuantitySprite.text = DataCombatItems.current.m_StaminaPacks.ToString();
                break;
            case ConsumableBuyButton.ItemType.Grenade:
				// For grenades the count comes from GetGranade with GrenadeType, so each grenade
				// variant shows its own total.
				CurrentQuantitySprite.text = DataCombatItems.current.GetGranade(GrenadeType).ToString();
                break;
        }

		// MyStore has to be assigned before this call; ConsumableStore.Start assigns it before it
		// may activate the window.
		MyStore.UpdateLabels();
	}

    /// <summary>
    /// Links every buy button back to this window. On the first activation Unity runs OnEnable
    /// before Start, so the buttons are filled with offers before they receive this link.
    /// </summary>
    void Start ()
    {
        for(int i = 0; i < BuyButtons.Length; ++i)
        {
            BuyButtons[i].GetComponent<ConsumableBuyButton>().MySaleWindow = this;
        }
	}

    /// <summary>
    /// Rebuilds the whole window each time it becomes active, so a new MyItemType or GrenadeType
    /// shows on the next enable. It first configures the buttons and currency icons, then fills the
    /// header and the four offers for the chosen type.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < BuyButtons.Length; ++i)
        {
            // Each button keeps these values until the next enable, so after an enable all buttons
            // share the window's type, grenade subtype and currency mode.
            BuyButtons[i].GetComponent<ConsumableBuyButton>().MyItemType = MyItemType;
			BuyButtons[i].GetComponent<ConsumableBuyButton>().GrenadeType = GrenadeType;
            BuyButtons[i].GetComponent<ConsumableBuyButton>().isDiamonds = this.isDiamonds;

            // The currency icon follows isDiamonds only; the price figures written later do not
            // change with it.
            if (!isDiamonds)
            {
                CurrencySprites[i].spriteName = "store_bills";
            }
            else
            {
                CurrencySprites[i].spriteName = "store_gems";
            }
        }

        // Recovery items take their header name from LanguageManager and their tables from
        // MyConsumables.m_RecoveryConsumables. Grenades use MyConsumables.m_CombatItems and
        // plain-text names.
        switch (MyItemType)
	    {
            case ConsumableBuyButton.ItemType.Health:
                ItemSprite.spriteName = "health1";
                // MakePixelPerfect resizes the sprite to the native size of the newly set image,
                // so icons of different sizes are not stretched to the previous icon's size.
                ItemSprite.MakePixelPerfect();
                CurrentItemName.text = LanguageManager.GetText("store_health");
                // Written here as well as in UpdateQuantity, so the count is current as soon as
                // the window opens.
                CurrentQuantitySprite.text = DataCombatItems.current.m_HealthPacks.ToString();

                // Slots 0 to 3 take the SinglePack, FewPacks, HandfulOfPacks and BunchOfPacks
                // entries in that order, and every branch below keeps this mapping. For example, a
                // FewPacks price of 5 with a package of 3 puts "3" and "5" in slot 1 and gives its
                // button Quantity 3 and Price 5.
                SetItemInfo(0, MyConsumables.m_RecoveryConsumables.m_Health.m_PriceSinglePack, MyConsumables.m_RecoveryConsumables.m_Health.m_PackageSinglePack,
                   MyConsumables.m_RecoveryConsumables.m_Health.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Health.m_TextSinglePack));

                SetItemInfo(1, MyConsumables.m_RecoveryConsumables.m_Health.m_PriceFewPacks, MyConsumables.m_RecoveryConsumables.m_Health.m_PackageFewPacks,
                   MyConsumables.m_RecoveryConsumables.m_Health.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Health.m_TextFewPacks));

                SetItemInfo(2, MyConsumables.m_RecoveryConsumables.m_Health.m_PriceHandfulOfPacks, MyConsumables.m_RecoveryConsumables.m_Health.m_PackageHandfulOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Health.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Health.m_TextHandfulOfPacks));

                SetItemInfo(3, MyConsumables.m_RecoveryConsumables.m_Health.m_PriceBunchOfPacks, MyConsumables.m_RecoveryConsumables.m_Health.m_PackageBunchOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Health.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Health.m_TextBunchOfPacks));

				// Recovery items never show GroupSkeletons, which hides it if a group grenade was
				// shown in an earlier enable.
				GroupSkeletons.SetActive(false);
                break;
            // Same steps as Health, reading the adrenaline table and adrenaline count.
            case ConsumableBuyButton.ItemType.Adrenaline:
                ItemSprite.spriteName = "adrenaline1";
                ItemSprite.MakePixelPerfect();
                CurrentItemName.text = LanguageManager.GetText("store_adrenaline");
                CurrentQuantitySprite.text = DataCombatItems.current.m_AdrenalinePacks.ToString();

                SetItemInfo(0, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PriceSinglePack, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PackageSinglePack,
                   MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_TextSinglePack));

                SetItemInfo(1, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PriceFewPacks, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PackageFewPacks,
                   MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_TextFewPacks));

                SetItemInfo(2, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PriceHandfulOfPacks, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PackageHandfulOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_TextHandfulOfPacks));

                SetItemInfo(3, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PriceBunchOfPacks, MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_PackageBunchOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Adrenaline.m_TextBunchOfPacks));

				GroupSkeletons.SetActive(false);
                break;
            // Same steps as Health, reading the stamina table and stamina count.
            case ConsumableBuyButton.ItemType.Stamina:
                ItemSprite.spriteName = "stamina1";
                ItemSprite.MakePixelPerfect();
                CurrentItemName.text = LanguageManager.GetText("store_stamina");
                CurrentQuantitySprite.text = DataCombatItems.current.m_StaminaPacks.ToString();

                SetItemInfo(0, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PriceSinglePack, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PackageSinglePack,
                   MyConsumables.m_RecoveryConsumables.m_Stamina.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Stamina.m_TextSinglePack));

                SetItemInfo(1, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PriceFewPacks, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PackageFewPacks,
                   MyConsumables.m_RecoveryConsumables.m_Stamina.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Stamina.m_TextFewPacks));

                SetItemInfo(2, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PriceHandfulOfPacks, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PackageHandfulOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Stamina.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Stamina.m_TextHandfulOfPacks));

                SetItemInfo(3, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PriceBunchOfPacks, MyConsumables.m_RecoveryConsumables.m_Stamina.m_PackageBunchOfPacks,
                   MyConsumables.m_RecoveryConsumables.m_Stamina.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_RecoveryConsumables.m_Stamina.m_TextBunchOfPacks));

				GroupSkeletons.SetActive(false);
                break;
			// The count is written before the inner switch, so it is updated even when GrenadeType
			// matches none of the cases below.
			case ConsumableBuyButton.ItemType.Grenade:
				CurrentQuantitySprite.text = DataCombatItems.current.GetGranade(GrenadeType).ToString();
                // Individual and group variants of one kind share the header icon and name; they
                // differ only in their price table and in GroupSkeletons.
                switch (GrenadeType)
				{
				case DataCombatItems.CombatItemsType.Individual_Explosive:
                        ItemSprite.spriteName = "explosive1";
                        ItemSprite.MakePixelPerfect();
                        // The name is a fixed string rather than a LanguageManager lookup, unlike
                        // the recovery items.
                        CurrentItemName.text = "explosive";


                        SetItemInfo(0, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_TextSinglePack));

                        SetItemInfo(1, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_TextFewPacks));

                        SetItemInfo(2, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_TextHandfulOfPacks));

                        SetItemInfo(3, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualExplosiveGrenade.m_TextBunchOfPacks));

						// Individual grenades hide GroupSkeletons.
						GroupSkeletons.SetActive(false);
                        break;
				case DataCombatItems.CombatItemsType.Individual_Distraction:
						ItemSprite.spriteName = "smoke1";
						ItemSprite.MakePixelPerfect();
                        CurrentItemName.text = "distraction";

						SetItemInfo(0, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_TextSinglePack));

						SetItemInfo(1, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_TextFewPacks));

						SetItemInfo(2, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_TextHandfulOfPacks));

						SetItemInfo(3, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualDistractionGrenade.m_TextBunchOfPacks));

						GroupSkeletons.SetActive(false);
						break;
				case DataCombatItems.CombatItemsType.Individual_Toxic:
						ItemSprite.spriteName = "toxic1";
						ItemSprite.MakePixelPerfect();
                        CurrentItemName.text = "toxic";

						SetItemInfo(0, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_TextSinglePack));

						SetItemInfo(1, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_TextFewPacks));

						SetItemInfo(2, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_TextHandfulOfPacks));

						SetItemInfo(3, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_IndividualToxicGrenade.m_TextBunchOfPacks));

						GroupSkeletons.SetActive(false);
						break;
				// Group grenades read their own table and are the only cases that turn
				// GroupSkeletons on.
				case DataCombatItems.CombatItemsType.Group_Explosive:
						ItemSprite.spriteName = "explosive1";
						ItemSprite.MakePixelPerfect();
                        CurrentItemName.text = "explosive";

						SetItemInfo(0, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_TextSinglePack));

						SetItemInfo(1, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_TextFewPacks));

						SetItemInfo(2, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_TextHandfulOfPacks));

						SetItemInfo(3, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupExplosiveGrenade.m_TextBunchOfPacks));

						GroupSkeletons.SetActive(true);
						break;
				case DataCombatItems.CombatItemsType.Group_Distraction:
						ItemSprite.spriteName = "smoke1";
						ItemSprite.MakePixelPerfect();
                        CurrentItemName.text = "distraction";

						SetItemInfo(0, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_TextSinglePack));

						SetItemInfo(1, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_TextFewPacks));

						SetItemInfo(2, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_TextHandfulOfPacks));

						SetItemInfo(3, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupDistractionGrenade.m_TextBunchOfPacks));

						GroupSkeletons.SetActive(true);
						break;
				case DataCombatItems.CombatItemsType.Group_Toxic:
						ItemSprite.spriteName = "toxic1";
						ItemSprite.MakePixelPerfect();
                        CurrentItemName.text = "toxic";

						SetItemInfo(0, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PriceSinglePack, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PackageSinglePack,
                           MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_SpriteSinglePack, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_TextSinglePack));

						SetItemInfo(1, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PriceFewPacks, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PackageFewPacks,
                           MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_SpriteFewPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_TextFewPacks));

						SetItemInfo(2, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PriceHandfulOfPacks, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PackageHandfulOfPacks,
                           MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_SpriteHandfulOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_TextHandfulOfPacks));

						SetItemInfo(3, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PriceBunchOfPacks, MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_PackageBunchOfPacks,
                           MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_SpriteBunchOfPacks, LanguageManager.GetText(MyConsumables.m_CombatItems.m_GroupToxicGrenade.m_TextBunchOfPacks));

						GroupSkeletons.SetActive(true);
						break;
				}
                // When GrenadeType matches no case, the header icon, name and the four offers keep
                // whatever an earlier enable put there.
                break;
	    }
    }

    /// <summary>
    /// Writes one offer into slot _index. The button's Quantity and Price receive the same numbers
    /// its labels display, so what the player sees and what the button holds stay in step. _index
    /// must be valid for all five per-slot arrays.
    /// </summary>
    void SetItemInfo(int _index, int _price, int _quantity, string _sprite, string _name)
    {
        BuyButtons[_index].GetComponent<ConsumableBuyButton>().Quantity = _quantity;
        BuyButtons[_index].GetComponent<ConsumableBuyButton>().Price = _price;

        // _name arrives already localized by the caller; the two numbers are shown without any
        // formatting.
        QuantityLabels[_index].text = _quantity.ToString();
        NameLabels[_index].text = _name;
        PriceLabels[_index].text = _price.ToString();
        Sprites[_index].spriteName = _sprite;
        // Resized after the sprite name changes so each pack image keeps its own native size.
        Sprites[_index].MakePixelPerfect();
    }


    /// <summary>
    /// ConsumableStore.LoadConsumables calls this before the window can be activated. The object is
    /// only read at the next OnEnable, so swapping it does not change a window that is already
    /// showing.
    /// </summary>
    public void SetConsumables(Consumables _cons)
    {
        MyConsumables = _cons;
    }
}
