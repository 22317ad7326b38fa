/*
 * Describes one camera frame of a panel: its frame type, its player and enemy framing types, an
 * index, two flags, and a four-corner quad in fractional coordinates. The nested Vector2 and
 * Points classes are mutable reference types separate from Unity's Vector2. TopMiddlePoint
 * converts two of the corners to Unity vectors to find their midpoint.
 */
using UnityEngine;

	public class PanelCameraFrame
	{
		
		public FrameType type;
		public PlayerFrameType playerType;
		public PlayerFrameType enemyType;
		public int index;
		public bool isStatic;

		public bool isRegular = true;
		/// <summary>
		/// The default quad is the centred half-size square, with the corners ordered so that p1
		/// and p2 share the lower y of 0.25.
		/// </summary>
		public Points points = new Points(
		new Vector2(0.25f,0.25f)
		,new Vector2(0.75f,0.25f)
		,new Vector2(0.75f,0.75f)
		,new Vector2(0.25f,0.75f)
		);
	

	/// <summary>
	/// This nested type hides UnityEngine.Vector2 inside the class, which is why Unity's type is
	/// written fully qualified here.
	/// </summary>
	public class Vector2
	{
		public float x;
		public float y;
		public Vector2(float x , float y)
		{
			this.x = x;
			this.y = y;
		}
		public UnityEngine.Vector2 ToUnityVector2(){
			return new UnityEngine.Vector2(x,y);
		}
		
	}
	
	public class Points
	{
		public Vector2 p1;
		public Vector2 p2;
		public Vector2 p3;
		public Vector2 p4;
		
		public Points(Vector2 p1 , Vector2 p2, Vector2 p3, Vector2 p4)
		{
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
			this.p4 = p4;
		}
	}
	
	/// <summary>
	/// Returns the midpoint of p1 and p2, which is (0.5, 0.25) for the default quad.
	/// </summary>
	public UnityEngine.Vector2 TopMiddlePoint{
		get{
			UnityEngine.Vector2 p1 = points.p1.ToUnityVector2();
			UnityEngine.Vector2 p2 = points.p2.ToUnityVector2();
			return UnityEngine.Vector2.Lerp(p1,p2,0.5f);
		}
	}

	
	public enum FrameType{
		Render_ScenaryPivot,
		Render_EnemiesPivot,
		Render_ArrivePivot,
		Render_StealthPivot,
		Render_TakeCoverPivot,
        Render_TakingCoverPivot,
		Render_RunPosPivot,
		Render_Player,
		Render_Enemy,
	}
	

	public enum PlayerFrameType
	{
		Action1,
		Defeat,
		Escape,
		Feet,
		Front,
		OTS,
		Victory,
	}
}
