// Stand-in for the MegaShapes plug-in: splines with knots and their handles, and AutoCurve that sets
// each knot's handles from its neighbours. Building the lofted mesh is renderer work: a plain stand-in.
using System.Collections.Generic;
using UnityEngine;

public class MegaKnot
{
    public Vector3 p;
    public Vector3 invec;
    public Vector3 outvec;
}

public class MegaSpline
{
    public List<MegaKnot> knots = new List<MegaKnot>();

    /// <summary>Catmull-Rom handles: a third of the way towards the neighbours' chord.</summary>
    public void AutoCurve()
    {
        for (int i = 0; i < knots.Count; i++)
        {
            Vector3 prev = knots[i > 0 ? i - 1 : i].p;
            Vector3 next = knots[i < knots.Count - 1 ? i + 1 : i].p;
            Vector3 d = (next - prev) * (1f / 6f);
            if (i == 0 || i == knots.Count - 1) d = d * 2f;
            knots[i].invec = knots[i].p - d;
            knots[i].outvec = knots[i].p + d;
        }
    }
}

public class MegaShape : MonoBehaviour
{
    public List<MegaSpline> splines = new List<MegaSpline>();

    public void AutoCurve()
    {
        foreach (MegaSpline spline in splines) spline.AutoCurve();
    }
}

public class MegaShapeLoft : MonoBehaviour
{
    public void BuildMeshFromLayersNew() { }
}
