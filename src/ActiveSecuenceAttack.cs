/*
 * Shows one frame out of a list of UI frames, plus a shared background. DeactivateAllFrames hides
 * every frame and the background. ActivateFrame turns one frame on and sets its sprites and label.
 * ActiveBG and DeactiveBG switch the background only when its state differs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ActiveSecuenceAttack: MonoBehaviour
{
  [Serializable]
  public class Frame
  {
    public GameObject m_Frame;
    public UILabel    m_NumberLabel;
    public UISprite   m_FrameSprite;
    public UISprite   m_PlaceHolder;
  }

  public GameObject m_BG;

  public List<Frame> m_FramesList;

  private int       m_numberStamina  = 5;

	public void DeactivateAllFrames()
  {
    for(int i=0;i<m_FramesList.Count;++i)
    {
      m_FramesList[i].m_Frame.SetActive(false);
    }

    m_BG.SetActive(false);
  }

  public void ActivateFrame(int _frame, int _numLabel, string color, string _placeHolder)
  {
    // When _numLabel equals m_numberStamina (5), slot 4 is used whatever _frame is, and the label
    // shows "+". For example, _frame 2 and _numLabel 3 give index 1 and label "3", while _numLabel
    // 5 gives index 4 and label "+". The index must lie within m_FramesList.
    int _index = (_numLabel == m_numberStamina ? _numLabel - 1 : (_frame - 1));

    m_FramesList[_index].m_Frame.SetActive(true);
    m_FramesList[_index].m_FrameSprite.spriteName = color;
    m_FramesList[_index].m_PlaceHolder.spriteName = _placeHolder;
    m_FramesList[_index].m_PlaceHolder.Update();
    m_FramesList[_index].m_NumberLabel.text       = (_numLabel == m_numberStamina ? "+" : _numLabel.ToString()); 
  }

  public void ActiveBG()
  {
    if(!m_BG.activeSelf)
    {
      m_BG.SetActive(true);
    }
  }

  public void DeactiveBG()
  {
    if(m_BG.activeSelf)
    {
      m_BG.SetActive(false);
    }
  }
}
