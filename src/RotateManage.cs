/*
 * Spins allBuilding around the world Y axis while rotation is enabled. OnDrag records the
 * horizontal mouse delta, negated and clamped to ±5. FixedUpdate applies that delta scaled by a
 * speed that stays at 5 during a drag and decays to zero after release, which gives a short coast.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateManage : MonoBehaviour, IDragHandler {

    [SerializeField]
    [Tooltip("被旋转物体")]
    Transform allBuilding;

    private bool isCanRotate;
    private bool onDrag;

    private float zSpeed;
    private float speed = 5.0f;

    float X;
    float mXY;

    public void setRotateState(bool isRotate)
    {
        isCanRotate = isRotate;
        // Clearing X stops any leftover spin whenever rotation is switched on or off.
        X = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDrag = true;
        X = -Input.GetAxis("Mouse X");
        X = Mathf.Clamp(X, -5, 5);
        mXY = Mathf.Sqrt(X * X  );
        if (mXY == 0) mXY = 1;
    }

    float RiSpeed()
    {
        if (onDrag)
        {
            zSpeed = speed;
        }
        else if (zSpeed > 0)
        {
            // The speed falls by 35 units per second, so a full speed of 5 reaches zero in about
            // 0.14 seconds.
            zSpeed -= speed * Time.deltaTime * 7f;
            zSpeed = Mathf.Max(zSpeed, 0);
        }
        else
        {
            zSpeed = 0;
        }
        return zSpeed;
    }

    void FixedUpdate()
    {
        if(isCanRotate)
        {
            allBuilding.Rotate(new Vector3(0, X, 0) * RiSpeed(), Space.World);

            if (!Input.GetMouseButtonDown(0))
            {
                onDrag = false;
            }
        }

    }
}
