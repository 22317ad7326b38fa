/*
 * A ScriptableObject asset whose only content is a serialized array of EnemyMaterialDef entries.
 */
using UnityEngine;

public class EnemyMaterialDefStorage : ScriptableObject {
	public EnemyMaterialDef[] definitions;
}
