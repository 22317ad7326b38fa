using UnityEngine;

public class ToolPanel : MonoBehaviour {

    public GameObject Node;
    public UIGrid Grid;

    public void InitPanel(ToolStruct[] Tools)
    {
        //modify grid to cointain 2 columns with the tools
        int columns = (Mathf.RoundToInt((float)Tools.Length / 2f + 0.3f)); //the 0.3 is a hack to round up
        if(columns < 2)
        {
            // Keeps at least 2 nodes per line when there are few tools.
            columns = 2;
        }
        Grid.maxPerLine = columns;
        //instance nodes
        GameObject temp = null;
        for (int i = 0; i < Tools.Length; i++)
        {
            temp = NGUITools.AddChild(Grid.gameObject, Node);
            temp.SendMessage("Init", Tools[i]);
            temp = null;
        }
        Grid.Reposition();
    }
}
