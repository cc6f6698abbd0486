// Stand-in for the iTween library (global namespace): ShakePosition jitters an object around where
// it stands for a time, dying down, then puts it back; LookUpdate turns an object toward a point
// at the given speed each time it is called.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 origin;
    private Vector3 amount;
    private float time;
    private float elapsed;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        if (shake.elapsed >= shake.time)
        {
            shake.origin = target.transform.localPosition;
        }
        shake.amount = amount;
        shake.time = time;
        shake.elapsed = 0f;
    }

    public static void LookUpdate(GameObject target, Vector3 looktarget, float speed)
    {
        Transform t = target.transform;
        t.rotation = Quaternion.Slerp(t.rotation, Quaternion.LookRotation(looktarget - t.position), speed * Time.deltaTime);
    }

    private void Update()
    {
        if (elapsed >= time)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float left = elapsed >= time ? 0f : 1f - elapsed / time;
        transform.localPosition = origin + amount * (Random.Range(-1f, 1f) * left);
    }
}
