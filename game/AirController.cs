/*
 * Flies the object forward at flySpeed every frame; once its horizontal position comes within 0.5
 * units of target, it pitches about its local x axis until the x angle lies between 300 and 325,
 * then flies straight on.
 */
using UnityEngine;

public class AirController : MonoBehaviour
{
    public Transform target;
    public float flySpeed = 5;
    public float rotationSpeed = 5;

    private Transform _myTransf;
    private bool _isRota;

    void Awake()
    {
        _myTransf = transform;
    }

    void Update()
    {
        if (_isRota)
        {
            _myTransf.Rotate(Vector3.left * rotationSpeed * Time.deltaTime, Space.Self);
            if (_myTransf.localEulerAngles.x > 300)
            {
                if (_myTransf.localEulerAngles.x < 325)
                {
                    _isRota = false;
                }
            }
        }
        else
        {
            // Copying the target's height makes this a horizontal-only distance.
            Vector3 tempPos = new Vector3(_myTransf.position.x, target.position.y, _myTransf.position.z);
            if (Vector3.Distance(tempPos, target.position) < 0.5f)
            {
                _isRota = true;
            }
        }

        _myTransf.Translate(Vector3.forward * flySpeed * Time.deltaTime, Space.Self);
    }

}
