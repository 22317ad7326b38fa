/*
 * Reads panel layouts from JSON files under Panels/ into a list of camera frames and, in the
 * numbered overload, a list of UI elements too. The file's top-level array holds frames at index 0
 * and elements at index 1. Each element is deserialized first so its type is known, then
 * CreateElement picks the data type, and only after that is the nested data object filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelLoader
{

    
    public static void LoadPanel(string stateName, int number, out List<PanelCameraFrame> framesList, out List<PanelElement> elements)
    {
        Boomlagoon.JSON.JSONArray json = new Boomlagoon.JSON.JSONArray();
        
        framesList = new List<PanelCameraFrame>();
        elements = new List<PanelElement>();

        // The path is the state name, an @ and the number, so state Intro with number 2 reads
        // Panels/Intro@2.
        JsonUtilsLoad.LoadJsonFromFile(out json, "Panels/" + stateName + "@" + number);

        Boomlagoon.JSON.JSONArray framesJson = json[0].Array;
        Boomlagoon.JSON.JSONArray elementsArray = json[1].Array;

        foreach (var item in framesJson)
        {
            var temp = new PanelCameraFrame();
            JsonUtilsLoad.Deserialize((object)temp, item.Obj);
            framesList.Add(temp);
        }

        foreach (var item in elementsArray)
        {
            var temp = new PanelElement();
            JsonUtilsLoad.Deserialize((object)temp, item.Obj);
            elements.Add(temp);

            //desearializar texto de elementos
            temp.CreateElement();

            // Message box types are filled by MessageBoxCONTEXTAsset.Load, which builds its nested
            // dialog lists; all other types go through Deserialize.
            if (temp.type == PanelElement.Type.MessageBox_CONTEXT || temp.type == PanelElement.Type.MessageBox_TUTORIAL)
            {
                MessageBoxCONTEXTAsset data= temp.data as MessageBoxCONTEXTAsset;
                data.Load(item.Obj.GetObject("data"));

            }
            else
            {
                JsonUtilsLoad.Deserialize(temp.data, item.Obj.GetObject("data"));
            }
        }
    }

	public static void LoadPanel(string stateName, out List<PanelCameraFrame> framesList)
    {
        Boomlagoon.JSON.JSONArray json = new Boomlagoon.JSON.JSONArray();
        
        framesList = new List<PanelCameraFrame>();

        // Without a number the file name is just the state name, and only the frames array at
        // index 0 is read.
        JsonUtilsLoad.LoadJsonFromFile(out json, "Panels/" + stateName);

        Boomlagoon.JSON.JSONArray framesJson = json[0].Array;

        foreach (var item in framesJson)
        {
            var temp = new PanelCameraFrame();
            JsonUtilsLoad.Deserialize((object)temp, item.Obj);
            framesList.Add(temp);
        }
    }
	
}
