/*
 * Stores a display name and a mesh object for one variation; neither constructor sets
 * m_strObjName.
 */
using UnityEngine;

public class ArchetypeVariation
{
	public string m_strFriendlyName;
	public string m_strObjName;
	public Object m_obMesh;

	private ArchetypeVariation()
	{
	}

	public ArchetypeVariation(string name)
	{
		// The name-only constructor supplies a new empty Object as the mesh.
		m_obMesh = new Object();
		m_strFriendlyName = name;
	}

	public ArchetypeVariation(string name, Object mesh)
	{
		m_strFriendlyName = name;
		m_obMesh = mesh;
	}
}
