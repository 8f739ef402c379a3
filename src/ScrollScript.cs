/*
 * Scrolls the holder object by dragging, with rubber-band resistance up to scrollMargin past the
 * content edges. While a finger is down it moves the offset directly and predicts a resting
 * destination from swipe momentum, optionally snapped to pages. After release the offset eases
 * toward that destination. Dragging past 10 units sets the shared isScrolling flag and
 * ButtonScript.blockButtonAction, so a drag does not also trigger buttons; both are cleared on
 * release.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour
{
    public GameObject holder;
    [Range(0.01f,0.99f)]
    public float smoothness = 0.125f;
    public bool pagingEnabled = false;
    public Vector2 contentSize = new Vector2(0,0);
    public Vector2 pageSize = new Vector2(0,0);
    public float speedMultiplier = 1;

    /// <summary>
    /// Current offset: it stays within scrollMargin past the range from -contentSize to 0 while
    /// dragging, and settles toward _destinationVector, which lies inside that range.
    /// </summary>
    private Vector2 _scrollVector = Vector2.zero;
    private Vector3 _startPosition;
    private const float scrollMargin = 2f;
    private const float marginSpringiness = 100f;
    private const float coastSpeed = 0.12f;

    private Vector2 marginPressure;
    private Vector2 deltaVector;
    private Vector2 resistance;

    /// <summary>
    /// Static, so every instance reads and writes the same flag.
    /// </summary>
    private static bool _isScrolling;
    private bool _startedScrolling = false;
    private bool _canScroll = false;
    private bool _scrollingEnabled;

    private Vector2 _clickScrollVector;
    private Vector2 _destinationVector;
    private Vector2 _swipeMomentumVector;
    private float _swipeTime;
    private Vector2 _clickPos;

    // Use this for initialization
    void Start()
    {
        reset ();
    }

    public void reset () {
        _scrollingEnabled = true;
        _scrollVector = Vector2.zero;
    }

    public bool scrollingEnabled
    {
        get { return _scrollingEnabled; }
        set { _scrollingEnabled = value; }
    }

    // Update is called once per frame
    void Update()
    {
        if ( holder == null )
            return;

        Vector2 minContentBounds = Vector2.zero;
        Vector2 maxContentBounds = contentSize;

        resistance = new Vector2(1,1);
        marginPressure = Vector2.zero;

        //Scroll x
        if (_scrollVector.x >= minContentBounds.x)
        {
            // Resistance falls linearly from 1 at the edge to 0 at scrollMargin past it, because
            // Lerp clamps its factor; one unit past the edge gives 1/2, so resistance is 0.5. The
            // same holds at the far edge: x = -(contentSize.x + 1) also gives 0.5.
            resistance.x = Mathf.Lerp(1, 0, Mathf.Abs((Mathf.Abs(_scrollVector.x) - minContentBounds.x) / scrollMargin));
            marginPressure.x = -((1-resistance.x) * marginSpringiness * Time.deltaTime);
        }
        if (_scrollVector.x <= -maxContentBounds.x)
        {
            resistance.x = Mathf.Lerp(1, 0, Mathf.Abs((Mathf.Abs(_scrollVector.x) - maxContentBounds.x) / scrollMargin));
            marginPressure.x = ((1-resistance.x) * marginSpringiness * Time.deltaTime);
        }


        //Scroll y
        if (_scrollVector.y >= minContentBounds.y)
        {
            resistance.y = Mathf.Lerp(1, 0, Mathf.Abs((Mathf.Abs(_scrollVector.y) - minContentBounds.y) / scrollMargin));
            marginPressure.y = -((1-resistance.y) * marginSpringiness * Time.deltaTime);
        }
        if (_scrollVector.y <= -maxContentBounds.y)
        {
            resistance.y = Mathf.Lerp(1, 0, Mathf.Abs((Mathf.Abs(_scrollVector.y) - maxContentBounds.y) / scrollMargin));
            marginPressure.y = ((1-resistance.y) * marginSpringiness * Time.deltaTime);
        }

        if (Point.isPressed && scrollingEnabled)
        {
            Vector2 touchPosition = Point.touchPosition;

            // A grab only starts when the touch is on this object; the start point and offset are
            // saved for the drag distance and for paging.
            if (Point.isTouching(this.gameObject) && _canScroll == false)
            {
                _canScroll = true;
                _clickPos = touchPosition;

                _clickScrollVector = new Vector2(_scrollVector.x, _scrollVector.y);
                _swipeMomentumVector = Vector2.zero;
                _swipeTime = 0f;
            }

            float dragDistance = Vector2.Distance(_clickPos, touchPosition);

            if (_canScroll)
            {
                Vector2 dragDeltaPos = Point.deltaPosition;

                // Turns pixel movement into content units and falls back to 72 when dpi is
                // unknown; at 72 dpi, a height of 720 and a multiplier of 1 this gives 0.1, so
                // scroll is -0.016 and a 10-pixel drag moves 0.16 before resistance.
                float screenTouchSpeed = ((Screen.dpi == 0 ? 72 : Screen.dpi) * speedMultiplier) / Screen.height;

                float scroll = -0.16f * screenTouchSpeed;

                deltaVector = new Vector2 (dragDeltaPos.x * scroll * resistance.x, dragDeltaPos.y * scroll * resistance.y);

                // An axis with zero content size never moves.
                if (Mathf.Abs(minContentBounds.x - maxContentBounds.x) > 0f)
                    _scrollVector.x = Mathf.Clamp(_scrollVector.x + deltaVector.x, -(maxContentBounds.x + scrollMargin), minContentBounds.x + scrollMargin);

                if (Mathf.Abs(minContentBounds.y - maxContentBounds.y) > 0f)
                    _scrollVector.y = Mathf.Clamp(_scrollVector.y + deltaVector.y, -(maxContentBounds.y + scrollMargin), minContentBounds.y + scrollMargin);

                // Averages the movement with the previous momentum each frame. Strength is 5
                // divided by the drag time capped at one second, so a 0.1-second flick is boosted
                // 50 times and long drags only 5 times.
                _swipeMomentumVector = new Vector2((_swipeMomentumVector.x + deltaVector.x) * 0.5f, (_swipeMomentumVector.y + deltaVector.y) * 0.5f);
                _swipeTime += Time.deltaTime;

                float swipeMomentumStrenght = 5 / Mathf.Min(_swipeTime, 1);

                float futureX = _scrollVector.x + _swipeMomentumVector.x * (swipeMomentumStrenght);
                float futureY = _scrollVector.y + _swipeMomentumVector.y * (swipeMomentumStrenght);

                if (pagingEnabled)
                {
                    // Snaps to the nearest page, then limits the result to one page from where the
                    // drag started. With pageSize 10, a start at -20 and a prediction of -37:
                    // rounding gives -40, the limit to -30..-10 gives -30, and the content bounds
                    // keep -30.
                    futureX = (pageSize.x == 0) ? _scrollVector.x : (Mathf.Round(futureX / pageSize.x) * pageSize.x);
                    futureY = (pageSize.y == 0) ? _scrollVector.y : (Mathf.Round(futureY / pageSize.y) * pageSize.y);

                    float minPageScrollX = (pageSize.x == 0) ? _scrollVector.x : Mathf.Round(_clickScrollVector.x / pageSize.x) * pageSize.x;
                    float minPageScrollY = (pageSize.y == 0) ? _scrollVector.y : Mathf.Round(_clickScrollVector.y / pageSize.y) * pageSize.y;
                    
                    futureX = Mathf.Min(0, Mathf.Max(-contentSize.x, Mathf.Min(minPageScrollX + pageSize.x, Mathf.Max(minPageScrollX - pageSize.x, futureX))));
                    futureY = Mathf.Min(0, Mathf.Max(-contentSize.y, Mathf.Min(minPageScrollY + pageSize.y, Mathf.Max(minPageScrollY - pageSize.y, futureY))));
                }

                _destinationVector = new Vector2(Mathf.Min(0, Mathf.Max(-contentSize.x, futureX)), Mathf.Min(0, Mathf.Max(-contentSize.y, futureY)));

                // After the drag first passes 10 units it counts as scrolling until release, even
                // if the finger moves back.
                _isScrolling = dragDistance > 10 || _startedScrolling;
            }

            if (_isScrolling)
            {
                ButtonScript.blockButtonAction = true;
                _startedScrolling = true;
            }
        } else {
            // Release cleanup runs once per grab.
            if (_canScroll) {
                ButtonScript.blockButtonAction = false;
                
                _canScroll = false;
                _startedScrolling = false;
                
                _isScrolling = false;
            }

            // Each frame covers the smoothness fraction of the remaining distance; with 0.125 and
            // 8 units left it moves 1.
            _scrollVector.x += (_destinationVector.x - _scrollVector.x) * smoothness;
            _scrollVector.y += (_destinationVector.y - _scrollVector.y) * smoothness;
        }

        // The y offset is negated for the holder's position, and its z is kept.
        holder.transform.localPosition = new Vector3 (_scrollVector.x, -_scrollVector.y, holder.transform.localPosition.z);
    }

    public static bool isScrolling {
        get {
            return _isScrolling;
        }
    }
}
