/*
 * Turns an effect toward the main camera every frame, in the editor as well as at runtime. With
 * AXIS_NONE it looks straight at the camera and cancels the camera's roll. Otherwise it pins one
 * axis to the parent's matching axis and builds an orthonormal basis from the direction to the
 * camera using cross products. Mat2Quat then converts that basis into the rotation it applies.
 */
using UnityEngine;

///<summary>
///エフェクトのパーティクルを指定した軸に合わせて常にカメラの方を向ける
///用途　Unityに元々あるBillboardが使えない時の代用
///</summary>
[ExecuteInEditMode()]
public class Eff_Billboard : MonoBehaviour
{
    public enum eAxisId
    {
        AXIS_X = 0,
        AXIS_Y,
        AXIS_Z,
        AXIS_NONE,
    }

    public eAxisId m_LockAxis = eAxisId.AXIS_Z;


    /// <summary>
    /// Treats the three vectors as the columns of a rotation matrix; each table entry equals four
    /// times one squared quaternion component. The largest entry is used for the square root so the
    /// divisor stays away from zero. Example: the identity basis gives a table of 0, 0, 0, 4, so v
    /// is 1, mult is 0.25 and the result is (0, 0, 0, 1).
    /// </summary>
    Quaternion Mat2Quat(Vector3 m1, Vector3 m2, Vector3 m3)
    {
        Quaternion tmp = Quaternion.identity;

        float[] table = new float[4] { m1.x - m2.y - m3.z + 1.0f ,
     -m1.x + m2.y - m3.z + 1.0f ,
     -m1.x - m2.y + m3.z + 1.0f ,
      m1.x + m2.y + m3.z + 1.0f };

        int biggestIndex = 0;
        for (int i = 1; i < 4; i++)
        {
            if (table[i] > table[biggestIndex])
            {
                biggestIndex = i;
            }
        }

        // A negative largest entry can only come from input that is not a rotation; identity is
        // returned then.
        if (table[biggestIndex] < 0)
            return tmp;

        float v = Mathf.Sqrt(table[biggestIndex]) * 0.5f;
        float mult = 0.25f / (v);

        switch (biggestIndex)
        {
            case 0: // x
                tmp.x = v;
                tmp.y = (m1.y + m2.x) * mult;
                tmp.z = (m3.x + m1.z) * mult;
                tmp.w = (m2.z - m3.y) * mult;
                break;

            case 1: // y
                tmp.x = (m1.y + m2.x) * mult;
                tmp.y = v;
                tmp.z = (m2.z + m3.y) * mult;
                tmp.w = (m3.x - m1.z) * mult;
                break;

            case 2: // z
                tmp.x = (m3.x + m1.z) * mult;
                tmp.y = (m2.z + m3.y) * mult;
                tmp.z = v;
                tmp.w = (m1.y - m2.x) * mult;
                break;

            case 3: // w	 
                tmp.x = (m2.z - m3.y) * mult;
                tmp.y = (m3.x - m1.z) * mult;
                tmp.z = (m1.y - m2.x) * mult;
                tmp.w = v;
                break;
        }

        return tmp;
    }

    ///<summary>
    /// カメラベクトルの判定
    ///</summary>
    void Update()
    {
        Vector3 xaxis = Vector3.zero;
        Vector3 yaxis = Vector3.zero;
        Vector3 zaxis = Vector3.zero;

        Camera pCam = Camera.main;

        if (pCam == null)
            return;

        if (m_LockAxis == eAxisId.AXIS_NONE)
        {
            // Yaw and pitch come from the direction to the camera, and roll is set to the negated
            // camera roll.
            Vector3 ea = Quaternion.LookRotation(pCam.transform.position - transform.position).eulerAngles;
            ea.z = pCam.transform.eulerAngles.z * -1;
            transform.rotation = Quaternion.Euler(ea);
            return;
        }

        // The locked modes read an axis from the parent, so without a parent the rotation is left
        // unchanged.
        if (transform.parent == null)
            return;

        Vector3 v = (pCam.transform.position - transform.position).normalized;

        switch (m_LockAxis)
        {
            case eAxisId.AXIS_X:
                xaxis = transform.parent.right;
                yaxis = v;
                // The second cross product rebuilds the camera-side axis so it is perpendicular to
                // the locked axis; that axis then only leans toward the camera.
                zaxis = Vector3.Cross(xaxis, yaxis).normalized;
                yaxis = Vector3.Cross(zaxis, xaxis).normalized;
                break;
            case eAxisId.AXIS_Y:
                yaxis = transform.parent.up;
                zaxis = v;
                xaxis = Vector3.Cross(yaxis, zaxis).normalized;
                zaxis = Vector3.Cross(xaxis, yaxis).normalized;
                break;
            case eAxisId.AXIS_Z:
                zaxis = transform.parent.forward.normalized;
                yaxis = v;
                xaxis = Vector3.Cross(yaxis, zaxis).normalized;
                yaxis = Vector3.Cross(zaxis, xaxis).normalized;
                break;
        }

        transform.rotation = Mat2Quat(xaxis, yaxis, zaxis);
    }
}
