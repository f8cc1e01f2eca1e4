/*
 * Each frame, scrolls this mesh's texture horizontally by an offset read from a curve.
 */
using UnityEngine;

public class NetGlowMovement : MonoBehaviour
{
    public AnimationCurve aniamtionCurve;

    private void Start()
    {

    }

    private void Update()
    {

        // The curve is sampled at seconds since game start, and the vertical offset stays zero.
        this.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(aniamtionCurve.Evaluate(Time.time), 0);
    }
}
