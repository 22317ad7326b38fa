/*
 * Spawns floating "+N" or "- N" energy popups and keeps track of them. Each InstanciateMessages
 * overload picks the gain or loss prefab by the sign of cant and passes the text to its
 * AnimationHit. It records the popup in m_elements, gives it a random tilt and parents it under
 * the UI panel. Because the text-only InsertInfo is used, AnimationHit does not move these popups.
 * They leave through DestroyOne or DestroyAll.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AttackEnergyMessages : MonoBehaviour
{
    public GameObject m_energyMessage;
    public GameObject m_energyMessageLess;
    public Transform m_UIPanelTrans;

    public bool m_isActiveHitMessages = false;

    private Vector2 m_positionMessages = new Vector2(0.35f, 0.83f);

    private float m_minPositionY = 0.4f;
    private float m_Time = 1.5f;
    private float m_maxRotationModify = 30f;

    private List<GameObject> m_elements = new List<GameObject>();

    private void Start()
    {

    }

    public void InstanciateMessages(Int32 cant)
    {
        GameObject _auxObj = null;
        Vector3 viewPos = new Vector3(0, 0, 0);

        // Viewport point (0.35, 1 - 0.83 = 0.17) is turned into a world point; z is then set to 0.
        viewPos = (Camera.main.ViewportToWorldPoint(new Vector3(m_positionMessages.x, 1 - m_positionMessages.y, 0)));
        viewPos.z = 0;

        // A cant of zero uses the loss prefab and reads "- 0".
        if (cant > 0)
        {
            _auxObj = (GameObject)Instantiate(m_energyMessage, viewPos, Quaternion.identity);
        }
        else
        {
            _auxObj = (GameObject)Instantiate(m_energyMessageLess, viewPos, Quaternion.identity);
        }

        AnimationHit _animH = _auxObj.GetComponent<AnimationHit>();

        if (cant > 0)
        {
            _animH.InsertInfo("+ " + cant);
        }
        else
        {
            _animH.InsertInfo("- " + Mathf.Abs(cant));
        }

        m_elements.Add(_auxObj);

        // The tilt is a random angle between -30 and 30 degrees about the z axis.
        _auxObj.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(-1 * m_maxRotationModify, m_maxRotationModify));
        // Setting the parent after spawning keeps the world position just computed.
        _auxObj.transform.parent = m_UIPanelTrans;
    }

	/// <summary>
	/// Same as the overload above, but at the given position instead of the fixed viewport point.
	/// </summary>
	public void InstanciateMessages(Int32 cant, Vector3 pos)
	{
		GameObject auxObj = null;
		pos.z = 0;
		
		if (cant > 0)
		{
			auxObj = (GameObject)Instantiate(m_energyMessage, pos, Quaternion.identity);
		}
		else
		{
			auxObj = (GameObject)Instantiate(m_energyMessageLess, pos, Quaternion.identity);
		}
		
		AnimationHit animH = auxObj.GetComponent<AnimationHit>();
		
		if (cant > 0)
		{
			animH.InsertInfo("+ " + cant);
		}
		else
		{
			animH.InsertInfo("- " + Mathf.Abs(cant));
		}

		m_elements.Add(auxObj);
		
		auxObj.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(-1 * m_maxRotationModify, m_maxRotationModify));
		auxObj.transform.parent = m_UIPanelTrans;
	}
    
    //* Esta funcion es llamada desde AnimationHit.cs en la funcion Deactivate (Mucho cuidado al utilizar dicha)
    public void DestroyOne(GameObject obj)
    {
        // Matching is by reference, and only the first match is removed. An object not in the list
        // is left alone.
        for (int i = 0; i < m_elements.Count; ++i)
        {
            if (obj == m_elements[i])
            {
                m_elements.RemoveAt(i);
                Destroy(obj);
                break;
            }
        }
    }

    //* Funcion que destruye solo a los mensajes que existen en el momento
    public void DestroyAll()
    {
        if (m_elements != null)
        {
            foreach (GameObject obj in m_elements)
            {
                Destroy(obj);
            }
        }

        // A fresh list is made so references to destroyed popups are not kept.
        m_elements = new List<GameObject>();
    }
}
