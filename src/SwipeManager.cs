using UnityEngine;

/// <summary>
/// Turns a swipe of the pointer into a slide of the ball along the swipe's longer axis; up the screen is forward.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    Vector3 startPos;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 swipe = Input.mousePosition - startPos;
            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
            {
                if (swipe.x > 0)
                {
                    BallMove.Instance.RightMove();
                }
                else
                {
                    BallMove.Instance.LeftMove();
                }
            }
            else if (swipe.y > 0)
            {
                BallMove.Instance.UpMove();
            }
            else if (swipe.y < 0)
            {
                BallMove.Instance.DownMove();
            }
        }
    }
}
