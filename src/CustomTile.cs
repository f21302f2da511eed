/*
 * Reshapes the first spline of a MegaShape into knots spaced along local X, then rebuilds the
 * attached loft mesh. Start sizes buildPoints to one offset per knot and builds a hilly shape
 * once. Every RebuildShape overload ends in the three-argument form. That form zeroes the offsets,
 * fills some for the chosen shape, places the knots and can auto-curve them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomTile : MonoBehaviour {
	
	public MegaShape m_mShape;
	public MegaShapeLoft m_loft;
	
	public float knotSpaceing;
	public Vector2 variation;
	
	internal List<Vector3> buildPoints = new List<Vector3>();
	
	public enum ShapeType
	{
		Straight,
		CurveLeft,
		CurveRight,
		CurveLeftHilly,
		CurveRightHilly,
		StraightHilly
	}
	
	// Use this for initialization
	void Start () 
	{
		//one build point per knot
		for(int i=0; i < m_mShape.splines[0].knots.Count; i++)
		{
			buildPoints.Add(Vector3.zero);
		}
	
		RebuildShape(ShapeType.StraightHilly, variation, true);
	}
	
	public void RebuildShape(ShapeType shape)
	{
		RebuildShape(shape, Vector2.zero);
	}
	
	public void RebuildShape(ShapeType shape, Vector2 l_variation)
	{
		RebuildShape(shape, l_variation, false);
	}
	
	public void RebuildShape(ShapeType shape, bool autoSmooth)
	{
		RebuildShape(shape, Vector2.zero, autoSmooth);
	}
	
	public void RebuildShape(ShapeType shape, Vector2 l_variation, bool autoSmooth)
	{		
		variation = l_variation;
		
		//zero the buildpoints
		for(int i=0; i < buildPoints.Count; i++)
		{
			buildPoints[i] = Vector3.zero;
		}
		
		switch(shape)
		{
			case ShapeType.Straight:
				break;
			
			case ShapeType.StraightHilly:
				// Needs at least four build points. The second offset dips by the random amount
				// and the fourth rises by it: 0.3 gives y offsets of -1.3 and -0.7.
				float hillSetting2 = Random.Range(variation.x, variation.y);
				
				buildPoints[1] = new Vector3(0, -1-hillSetting2, 0);
				buildPoints[3] = new Vector3(0, -1+hillSetting2, 0);
				break;
		}
		
		RebuildKnotList();
		
		if(autoSmooth)
		{
			m_mShape.AutoCurve();
		}
	}
	
	internal void RebuildKnotList()
	{
		m_mShape.splines[0].knots[0].p = Vector3.zero;
		// Setting both handles to the knot point leaves them zero-length, giving sharp corners
		// unless AutoCurve runs afterwards.
		m_mShape.splines[0].knots[0].invec = m_mShape.splines[0].knots[0].p;
		m_mShape.splines[0].knots[0].outvec = m_mShape.splines[0].knots[0].p;
		
		
		for(int i=1; i < m_mShape.splines[0].knots.Count; i++)
		{
			Debug.Log("knot cout:"+i);
			// Offsets accumulate from knot to knot. With spacing 2 and offsets 0, -1.3, 0, -0.7,
			// the knots land at (0,0), (2,-1.3), (4,-1.3) and (6,-2.0).
			m_mShape.splines[0].knots[i].p = m_mShape.splines[0].knots[i-1].p + buildPoints[i] + new Vector3(knotSpaceing, 0, 0);
			m_mShape.splines[0].knots[i].invec = m_mShape.splines[0].knots[i].p;
			m_mShape.splines[0].knots[i].outvec = m_mShape.splines[0].knots[i].p;	
		}
		
		m_loft.BuildMeshFromLayersNew();
	}
	
}
