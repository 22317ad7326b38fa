/*
 * Per-attack-kind multipliers for one skill of a Stats instance. Each capitalized property
 * multiplies its field by Skill, which is read live through the Stats indexer under the name given
 * at construction, so it tracks later stat changes.
 */
using UnityEngine;

[System.Serializable]
public class Subskills{
	[SerializeField]
	public float fist;
	public float kick;
	public float bludgeon_Large;
	public float bludgeon_Short;
	public float sharp_Large;
	public float sharp_Short;	
	public float gun;
	
	private string name;
	private Stats stats;

	public Subskills(Stats stats, string propertyName){
		this.stats = stats;
		name = propertyName;
	}
	
	public float Fist{
		get{
			return Skill * fist;
		}
	}
	public float Kick{
		get{
			return Skill * kick;
		}
	}
	public float Bludgeon_Large{
		get{
			return Skill * bludgeon_Large;
		}
	}
	public float Bludgeon_Short{
		get{
			return Skill * bludgeon_Short;
		}
	}
	public float Sharp_Large{
		get{
			return Skill * sharp_Large;
		}
	}
	public float Sharp_Short{
		get{
			return Skill * sharp_Short;
		}
	}
	public float Gun{
		get{
			return Skill * gun;
		}
	}
	/// <summary>
	/// Stats passes capitalized names, so this is the total, base plus bonus; physical attack 20
	/// with fist 0.5 gives Fist 10. A name the getter does not know gives -1.
	/// </summary>
	public float Skill{
		get{
			return stats[name];
		}
	}
}
