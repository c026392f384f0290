namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// Like RotateObject but uses unscaled delta time, so spinning continues when Time.timeScale is
    /// zero.
    /// </summary>
    public class RotateObjectUnscaled : UnityEngine.MonoBehaviour
    {
        public float speed = 25f;
        public UnityEngine.Vector3 rotateAxis = new UnityEngine.Vector3(-1f, 1f, 1f);
        public void Update()
        {
            transform.Rotate(rotateAxis, speed * UnityEngine.Time.unscaledDeltaTime);
        }
    }
}
