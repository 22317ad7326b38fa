/*
 * Loads cellphone conversations from a JSON file into a static list, and can write each one back
 * in the same shape. LoadCellphoneData reads the array, builds one CellphoneData per entry through
 * Load, and records each entry's id in GameSettingsManager at the same index as in the list. Each
 * CellphoneData owns one Conversation, which holds scalar reward fields and six lists of small
 * nested records. Every record type has the same trio: a copy constructor for deep copies, Load to
 * read from a JSON object, and Save to append a JSON object to a caller's array.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class CellphoneData
{
    public int id;
    public string character;
    public Conversation conversation;
    /// <summary>
    /// The default constructor creates an empty Conversation, so Save and the copy constructor have
    /// one to work on even if Load never runs.
    /// </summary>
    public CellphoneData()
    {
        character = "None";
        conversation = new Conversation();
    }
    /// <summary>
    /// The conversation goes through Conversation's copy constructor, so the new instance gets its
    /// own lists and record objects. Editing the copy's messages or unlocks leaves the original
    /// unchanged.
    /// </summary>
    public CellphoneData(CellphoneData other)
    {
        id = other.id;
        character = other.character;
        conversation = new Conversation(other.conversation);
    }

    /// <summary>
    /// Message stores this enum in JSON as a number, so by declaration order 0 reads as Hero and 1
    /// as NPC. Reordering or inserting members changes how saved data is read.
    /// </summary>
    public enum Charater
    {
        Hero,
        NPC
    }
    public void Load(JSONObjectNV json)
    {
        // The cast to int drops any fraction, so an Id of 2.9 becomes 2.
        id = (int)json.GetNumber("Id");
        character = json.GetString("Character");

        // Each element of the array is loaded into this same Conversation, and Conversation.Load
        // replaces every field. With several elements, the last one's data is what remains. With
        // an empty array, the fresh empty conversation stays.
        conversation = new Conversation();
        JSONArray array = json.GetArray("Conversation");
        foreach (JSONValue value in array)
        {
            conversation.Load(value.Obj);
        }

    }
    /// <summary>
    /// Appends one object to the caller's array rather than returning it. The conversation is
    /// written as a one-element array, which is the shape Load reads back.
    /// </summary>
    public void Save(JSONArray array)
    {
        JSONObjectNV json = new JSONObjectNV();
        json.Add("Id", id);
        json.Add("Character", character);
        JSONArray array2 = new JSONArray();
        conversation.Save(array2);
        json.Add("Conversation", array2);
        array.Add(json);
    }

    #region Lists
    /// <summary>
    /// Stays null until LoadCellphoneData runs, and each call replaces it with a new list rather
    /// than adding to the old one.
    /// </summary>
    public static List<CellphoneData> ListCellphoneData;
    #endregion
    /// <summary>
    /// Call this before reading ListCellphoneData or GameSettingsManager.cellPhoneIdArray, because
    /// this method fills both.
    /// </summary>
    public static void LoadCellphoneData()
    {
        JSONArray a = new JSONArray();
        // The out parameter replaces the array created on the line above with whatever the loader
        // produces.
        JsonUtilsLoad.LoadJsonFromFile(out a, "MissionProperties/Cellphone");
        List<CellphoneData> T = new List<CellphoneData>();

        if (T != null)
        {

            // The three arrays are allocated only when the id array is null. Arrays that already
            // exist, with any unlock or read flags in them, are kept as they are. All three get
            // one slot per entry in the file.
            if (GameSettingsManager.cellPhoneIdArray == null)
            {
                //Store message id values
                GameSettingsManager.cellPhoneIdArray = new int[a.Length];

                //Store if message is unlocked
                GameSettingsManager.cellPhoneUnlockArray = new int[a.Length];

                //Store if the player have readed the message
                GameSettingsManager.cellPhoneReadArray = new bool[a.Length];
            }
            // Index i links the arrays to the list. cellPhoneIdArray[i] holds the id of
            // ListCellphoneData[i], so a file of three entries with ids 7, 2 and 9 gives the id
            // array 7, 2, 9.
            for (int i = 0; i < a.Length; i++)
            {
                JSONObjectNV obt = a[i].Obj;
                CellphoneData temp = new CellphoneData();
                temp.Load(obt);
                T.Add(temp);

                GameSettingsManager.cellPhoneIdArray[i] = temp.id;
            }
        }
        // The static list is assigned only after every entry has loaded, so readers never see a
        // half-built list.
        ListCellphoneData = T;
    }


    /// <summary>
    /// A Conversation bundles the shown photo, item and currency rewards, and story comic with
    /// ordered lists of messages, unlocks, effects and lair entries. Save writes these under the
    /// same keys Load reads.
    /// </summary>
    public class Conversation
    {
        public string photo;
        public int rewardItem;
        public int rewardCurrency;
        public string storyComic;


        public List<Message> messages;
        public List<ConfroUnlock> confrontationsUnlocks;
        public List<CellphoneUnlock> cellphoneUnlocks;
        public List<CVEffect> cvEffects;
        public List<LairEvent> lairEvents;
        public List<LairCityview> lairCityviews;

        public Conversation()
        {
            messages = new List<Message>();
            confrontationsUnlocks = new List<ConfroUnlock>();
            cellphoneUnlocks = new List<CellphoneUnlock>();
            cvEffects = new List<CVEffect>();
            lairEvents = new List<LairEvent>();
            lairCityviews = new List<LairCityview>();
        }
        /// <summary>
        /// Deep copy: each list is rebuilt through the element's own copy constructor. The source's
        /// six lists must be non-null, which both the default constructor and Load ensure.
        /// </summary>
        public Conversation(Conversation other)
        {
            photo = other.photo;
            rewardItem = other.rewardItem;
            rewardCurrency = other.rewardCurrency;
            storyComic = other.storyComic;

            messages = new List<Message>();
            for (int i = 0; i < other.messages.Count; i++)
            {
                messages.Add(new Message(other.messages[i]));
            }

            confrontationsUnlocks = new List<ConfroUnlock>();
            for (int i = 0; i < other.confrontationsUnlocks.Count; i++)
            {
                confrontationsUnlocks.Add(new ConfroUnlock(other.confrontationsUnlocks[i]));
            }

            cellphoneUnlocks = new List<CellphoneUnlock>();
            for (int i = 0; i < other.cellphoneUnlocks.Count; i++)
            {
                cellphoneUnlocks.Add(new CellphoneUnlock(other.cellphoneUnlocks[i]));
            }

            cvEffects = new List<CVEffect>();
            for (int i = 0; i < other.cvEffects.Count; i++)
            {
                cvEffects.Add(new CVEffect(other.cvEffects[i]));
            }

            lairEvents = new List<LairEvent>();
            for (int i = 0; i < other.lairEvents.Count; i++)
            {
                lairEvents.Add(new LairEvent(other.lairEvents[i]));
            }

            lairCityviews = new List<LairCityview>();
            for (int i = 0; i < other.lairCityviews.Count; i++)
            {
                lairCityviews.Add(new LairCityview(other.lairCityviews[i]));
            }
        }

        /// <summary>
        /// Reading replaces every field and builds each list anew, so no data from an earlier Load
        /// or from the constructor survives.
        /// </summary>
        public void Load(JSONObjectNV json)
        {
            photo = json.GetString("Photo");
            rewardItem = (int)json.GetNumber("Item");
            rewardCurrency = (int)json.GetNumber("Currency");
            storyComic = json.GetString("StoryComic");

            // Messages keep the file order, which is the order they appear in the list.
            messages = new List<Message>();
            JSONArray array = json.GetArray("Messages");
            foreach (JSONValue value in array)
            {
                Message message = new Message();
                message.Load(value.Obj);
                messages.Add(message);
            }


            confrontationsUnlocks = new List<ConfroUnlock>();
            array = json.GetArray("ConfroUnlocks");
            foreach (JSONValue value in array)
            {
                ConfroUnlock message = new ConfroUnlock();
                message.Load(value.Obj);
                confrontationsUnlocks.Add(message);
            }

            cellphoneUnlocks = new List<CellphoneUnlock>();
            array = json.GetArray("CellphoneUnlocks");
            foreach (JSONValue value in array)
            {
                CellphoneUnlock message = new CellphoneUnlock();
                message.Load(value.Obj);
                cellphoneUnlocks.Add(message);
            }

            cvEffects = new List<CVEffect>();
            array = json.GetArray("CVEffects");
            foreach (JSONValue value in array)
            {
                CVEffect obt = new CVEffect();
                obt.Load(value.Obj);
                cvEffects.Add(obt);
            }

            lairEvents = new List<LairEvent>();
            array = json.GetArray("LairEvents");
            foreach (JSONValue value in array)
            {
                LairEvent obt = new LairEvent();
                obt.Load(value.Obj);
                lairEvents.Add(obt);
            }

            lairCityviews = new List<LairCityview>();
            // The key here is the singular "LairCityview", unlike the plural field name. Save uses
            // the same key, so both must change together.
            array = json.GetArray("LairCityview");
            foreach (JSONValue value in array)
            {
                LairCityview obt = new LairCityview();
                obt.Load(value.Obj);
                lairCityviews.Add(obt);
            }
        }
        /// <summary>
        /// Each list is written through its elements' own Save into a fresh array, then added under
        /// the key that Load expects.
        /// </summary>
        public void Save(JSONArray array)
        {
            JSONObjectNV json = new JSONObjectNV();
            json.Add("Photo", photo);
            json.Add("Item", rewardItem);
            json.Add("Currency", rewardCurrency);
            json.Add("StoryComic", storyComic);

            JSONArray array2 = new JSONArray();
            foreach (Message temp in messages)
            {
                temp.Save(array2);
            }
            json.Add("Messages", array2);
            array2 = new JSONArray();
            foreach (ConfroUnlock temp in confrontationsUnlocks)
            {
                temp.Save(array2);
            }
            json.Add("ConfroUnlocks", array2);
            array2 = new JSONArray();
            foreach (CellphoneUnlock temp in cellphoneUnlocks)
            {
                temp.Save(array2);
            }
            json.Add("CellphoneUnlocks", array2);

            //CVEFfects
            array2 = new JSONArray();
            foreach (CVEffect temp in cvEffects)
            {
                temp.Save(array2);
            }
            json.Add("CVEffects", array2);

            //LairEvents
            array2 = new JSONArray();
            foreach (LairEvent temp in lairEvents)
            {
                temp.Save(array2);
            }
            json.Add("LairEvents", array2);
            //LairCityview
            array2 = new JSONArray();
            foreach (LairCityview temp in lairCityviews)
            {
                temp.Save(array2);
            }
            json.Add("LairCityview", array2);
            array.Add(json);
        }
        /// <summary>
        /// One line of the conversation. The sender is a Charater value and delay is a float taken
        /// from the JSON number.
        /// </summary>
        public class Message
        {
            public Charater character;
            public float delay;
            public string message;
            public Message()
            {
            }
            public Message(Message other)
            {
                character = other.character;
                delay = other.delay;
                message = other.message;
            }
            public void Load(JSONObjectNV json)
            {
                // The number is truncated to int and then cast to the enum. C# does not check the
                // result, so a value like 5 gives an enum value that matches neither Hero nor NPC.
                character = (Charater)(int)json.GetNumber("Character");
                delay = (float)json.GetNumber("Delay");
                message = json.GetString("Message");

            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                // The enum is written as its int value, matching the numeric read in Load.
                json.Add("Character", (int)character);
                json.Add("Delay", delay);
                json.Add("Message", message);
                array.Add(json);
            }
        }
        /// <summary>
        /// The defaults of id 0 and porcentage 100 apply only to instances created in code. Load
        /// overwrites both fields from JSON.
        /// </summary>
        public class CellphoneUnlock
        {
            /// <summary>
            /// ID of another cellphone entry, to be matched against CellphoneData.id.
            /// </summary>
            public int cellphoneID = 0;
            public int porcentage = 100;
            public CellphoneUnlock()
            {
            }
            public CellphoneUnlock(CellphoneUnlock other)
            {
                cellphoneID = other.cellphoneID;
                porcentage = other.porcentage;
            }
            public void Load(JSONObjectNV json)
            {
                cellphoneID = (int)json.GetNumber("CellphoneID");
                porcentage = (int)json.GetNumber("Porcentage");
            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                json.Add("CellphoneID", cellphoneID);
                json.Add("Porcentage", porcentage);
                array.Add(json);
            }
        }

        /// <summary>
        /// The defaults of false and "None" apply until Load replaces them with the JSON values.
        /// </summary>
        public class CVEffect
        {
            public bool activate = false;
            public string effectsPath = "None";
            public CVEffect()
            {
            }
            public CVEffect(CVEffect other)
            {
                activate = other.activate;
                effectsPath = other.effectsPath;
            }
            public void Load(JSONObjectNV json)
            {
                activate = json.GetBoolean("Activate");
                effectsPath = json.GetString("EffectsPath");
            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                json.Add("Activate", activate);
                json.Add("EffectsPath", effectsPath);
                array.Add(json);
            }
        }
        /// <summary>
        /// Holds two path strings, both "None" until loaded.
        /// </summary>
        public class LairEvent
        {
            public string imagePath = "None";
            public string prefabPath = "None";

            public LairEvent()
            {
            }
            public LairEvent(LairEvent other)
            {
                imagePath = other.imagePath;
                prefabPath = other.prefabPath;
            }
            public void Load(JSONObjectNV json)
            {
                imagePath = json.GetString("ImagePath");
                prefabPath = json.GetString("PrefabPath");
            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                json.Add("ImagePath", imagePath);
                json.Add("PrefabPath", prefabPath);
                array.Add(json);
            }
        }
        public class LairCityview
        {
            public string imagePath = "None";
            public bool alert = false;

            public LairCityview()
            {
            }
            public LairCityview(LairCityview other)
            {
                imagePath = other.imagePath;
                alert = other.alert;
            }
            public void Load(JSONObjectNV json)
            {
                // Alert is read before ImagePath. The order does not matter, because the two keys
                // are independent.
                alert = json.GetBoolean("Alert");
                imagePath = json.GetString("ImagePath");
            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                json.Add("Alert", alert);
                json.Add("ImagePath", imagePath);
                array.Add(json);
            }
        }

        /// <summary>
        /// The defaults of "None", 0 and 0 differ from CellphoneUnlock, whose porcentage defaults
        /// to 100. Load overwrites all three.
        /// </summary>
        public class ConfroUnlock
        {
            public string missionName = "None";
            public int confrontationId = 0;
            public int porcentage = 0;
            public ConfroUnlock()
            {
            }
            public ConfroUnlock(ConfroUnlock other)
            {
                missionName = other.missionName;
                confrontationId = other.confrontationId;
                porcentage = other.porcentage;
            }
            public void Load(JSONObjectNV json)
            {
                // The JSON key is "Mission", not the field name, and Save writes the same key.
                missionName = json.GetString("Mission");
                confrontationId = (int)json.GetNumber("ConfrontationId");
                porcentage = (int)json.GetNumber("Porcentage");
            }
            public void Save(JSONArray array)
            {
                JSONObjectNV json = new JSONObjectNV();
                json.Add("Mission", missionName);
                json.Add("ConfrontationId", confrontationId);
                json.Add("Porcentage", porcentage);
                array.Add(json);
            }
        }
    }
}
