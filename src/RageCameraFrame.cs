/*
 * Stretches a four-point RageSpline over a quad given in viewport coordinates, at a fixed depth in
 * front of the main camera. Start caches the spline, builds the frame from pointsPosition, centres
 * the object on it and sizes the texture; with isGame set it then hides it. UseRage later moves
 * the same spline to new corners. Because the spline is cached only in Start, UseRage needs Start
 * to have run first.
 */
using UnityEngine;

public class RageCameraFrame : MonoBehaviour 
{
	/// <summary>
	/// Picks how the texture scale is measured: true uses the longer diagonal, false the longest
	/// side plus one.
	/// </summary>
	public bool isRegular;
	public float distanceToCamera = 10f;
	/// <summary>
	/// Corners in viewport units with y counted from the top: 0 top-left, 1 top-right, 2
	/// bottom-left, 3 bottom-right.
	/// </summary>
	public Vector2[] pointsPosition = new Vector2[4];

	private RageSpline spline;
	private Vector3 initialPosition;
	public  bool isGame = true;

	public void Start()
	{
		this.initialPosition = transform.position;
		this.spline = this.GetComponent<RageSpline>();
		// Removes point index 4; only indices 0 to 3 are set below.
		this.spline.SmartRemovePoint(4);


		Vector3 pointTopLeft 	 = new Vector3(0,0,0);
		Vector3 pointTopRight	 = new Vector3(0,0,0);
		Vector3 pointBottomLeft	 = new Vector3(0,0,0);
		Vector3 pointBottomRight = new Vector3(0,0,0);
		float spline_scale = 0;

		// Changes the array in place: the right pair moves 0.01 left and the bottom pair 0.02 up
		// (y counts from the top). Anything reading pointsPosition after Start sees the changed
		// values.
		this.pointsPosition[1].x -= 0.01f;
		this.pointsPosition[3].x -= 0.01f;
		this.pointsPosition[2].y -= 0.02f;
		this.pointsPosition[3].y -= 0.02f;

		// 1 - y turns the top-down y into Unity viewport y, which grows upward; e.g. y 0.2 becomes
		// 0.8.
		pointTopLeft 	 = new Vector3(this.pointsPosition[0].x, 1f-this.pointsPosition[0].y , this.distanceToCamera);
		pointTopRight	 = new Vector3(this.pointsPosition[1].x, 1f-this.pointsPosition[1].y , this.distanceToCamera);
		pointBottomLeft  = new Vector3(this.pointsPosition[2].x, 1f-this.pointsPosition[2].y , this.distanceToCamera);
		pointBottomRight = new Vector3(this.pointsPosition[3].x, 1f-this.pointsPosition[3].y , this.distanceToCamera);

		Vector2 topHorizontalMedPoint 	  = Vector2.Lerp(this.pointsPosition[0], this.pointsPosition[1], 0.5f);
		Vector2 bottomHorizontalMedPoint  = Vector2.Lerp(this.pointsPosition[2], this.pointsPosition[3], 0.5f);
		// Midpoint of the two edge midpoints, the mean of the four corners; corners
		// (0,0),(1,0),(0,1),(1,1) give (0.5,0.5).
		Vector2 verticalAndOrizontalMedPoint = Vector2.Lerp(topHorizontalMedPoint, bottomHorizontalMedPoint, 0.5f);

		Vector3 VerticalAndOrizontalMedPointInPosition = new Vector3(verticalAndOrizontalMedPoint.x, 1f - verticalAndOrizontalMedPoint.y, this.distanceToCamera);
		spline.transform.position = Camera.main.ViewportToWorldPoint(VerticalAndOrizontalMedPointInPosition);

		// The spline runs clockwise, so index 2 takes the bottom-right corner and 3 the
		// bottom-left, unlike the order in pointsPosition.
		this.spline.SetPointWorldSpace(0, Camera.main.ViewportToWorldPoint(pointTopLeft));	//Top Left
		this.spline.SetPointWorldSpace(1, Camera.main.ViewportToWorldPoint(pointTopRight));	//Top Right
		this.spline.SetPointWorldSpace(2, Camera.main.ViewportToWorldPoint(pointBottomRight));	//Bottom Right
		this.spline.SetPointWorldSpace(3, Camera.main.ViewportToWorldPoint(pointBottomLeft));	//Bottom Left

		this.spline.SetTextureOffset(new Vector2(0, 0));
		this.spline.SetTextureAngleDeg(180f);

		if(this.isRegular)
		{
			// E.g. diagonals 5 and 6 give a scale of 6.
			float d1 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(2));
			float d2 = Vector3.Distance(this.spline.GetPosition(1), this.spline.GetPosition(3));
			spline_scale = Mathf.Max(d1, d2);
		}
		else
		{
			// Longest of the four sides plus one; sides 4, 3, 4, 3 give 5.
			float d1 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(1));		//TopRightDistance
			float d2 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(3));
			spline_scale = Mathf.Max(d1, d2);
			d1 = Vector3.Distance(this.spline.GetPosition(3), this.spline.GetPosition(2));				//BottomRightDistance
			spline_scale = Mathf.Max(d1, spline_scale);													
			d2 = Vector3.Distance(this.spline.GetPosition(1), this.spline.GetPosition(2));
			spline_scale = Mathf.Max(d2, spline_scale) + 1;
		}
		
		this.spline.setPivotCenter();
		this.spline.SetTextureScaleInv(1f / spline_scale);
		this.spline.RefreshMesh(true, false, false);

		if(this.isGame) this.HideSpline();
	}
	
	/// <summary>
	/// Restores the position saved in Start and deactivates the object; the spline's points stay
	/// where they were.
	/// </summary>
	public void HideSpline()
	{
		transform.position = initialPosition;
		gameObject.SetActive(false);
	}
	
	//use this method to place the image
	public Vector3[] UseRage(Vector2[] pointsPos, bool isStatic)
	{
		// Unlike Start, these corners are used as given with no offset; pointsPos needs at least
		// four entries.
		Vector3 pointTopLeft 	 = Camera.main.ViewportToWorldPoint(new Vector3(pointsPos[0].x, 1f-pointsPos[0].y, this.distanceToCamera)); //top left
		Vector3 pointTopRight	 = Camera.main.ViewportToWorldPoint(new Vector3(pointsPos[1].x, 1f-pointsPos[1].y, this.distanceToCamera)); //top right
		Vector3 pointBottomLeft  = Camera.main.ViewportToWorldPoint(new Vector3(pointsPos[2].x, 1f-pointsPos[2].y, this.distanceToCamera));
		Vector3 pointBottomRight = Camera.main.ViewportToWorldPoint(new Vector3(pointsPos[3].x, 1f-pointsPos[3].y, this.distanceToCamera));

		float spline_scale = 0;

		Vector2 topHorizontalMedPoint 	  = Vector2.Lerp(pointsPos[0], pointsPos[1], 0.5f);
		Vector2 bottomHorizontalMedPoint  = Vector2.Lerp(pointsPos[2], pointsPos[3], 0.5f);
		Vector2 verticalAndOrizontalMedPoint = Vector2.Lerp(topHorizontalMedPoint, bottomHorizontalMedPoint, 0.5f);
		Vector3 VerticalAndOrizontalMedPointInPosition = new Vector3(verticalAndOrizontalMedPoint.x, 1f - verticalAndOrizontalMedPoint.y, this.distanceToCamera);
		spline.transform.position = Camera.main.ViewportToWorldPoint(VerticalAndOrizontalMedPointInPosition);
		
		this.spline.SetPointWorldSpace(0, pointTopLeft);
		this.spline.SetPointWorldSpace(1, pointTopRight);
		this.spline.SetPointWorldSpace(2, pointBottomRight);
		this.spline.SetPointWorldSpace(3, pointBottomLeft);

		// Only a static placement resets the texture offset, angle, pivot and scale; otherwise the
		// earlier mapping is kept and just the mesh is rebuilt.
		if(isStatic)
		{
			this.spline.SetTextureOffset(new Vector2(0, 0));
			this.spline.SetTextureAngleDeg(180f);
		
			if(this.isRegular)
			{
				float d1 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(2));
				float d2 = Vector3.Distance(this.spline.GetPosition(1), this.spline.GetPosition(3));
				spline_scale = Mathf.Max(d1, d2);
			}
			else
			{
				float d1 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(1));		//TopRightDistance
				float d2 = Vector3.Distance(this.spline.GetPosition(0), this.spline.GetPosition(3));
				spline_scale = Mathf.Max(d1, d2);
				d1 = Vector3.Distance(this.spline.GetPosition(3), this.spline.GetPosition(2));				//BottomRightDistance
				spline_scale = Mathf.Max(d1, spline_scale);													
				d2 = Vector3.Distance(this.spline.GetPosition(1), this.spline.GetPosition(2));
				spline_scale = Mathf.Max(d2, spline_scale) + 1;
			}
			this.spline.setPivotCenter();
			this.spline.SetTextureScaleInv(1f / spline_scale);
		}

		this.spline.RefreshMesh(true, false, false);

		// Returns the world-space top-left and bottom-right corners.
		return new Vector3[] {pointTopLeft, pointBottomRight};
	}
}
