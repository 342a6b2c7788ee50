/*
 * Moves a kinematic slider back and forth along z, following Mathf.Sin(Time.time) × distance
 * around the position captured in Start. With the default distance it swings ±1.67 units, taking
 * about 6.28 seconds per full cycle.
 */
using UnityEngine;



[System.Serializable]

public class SliderMovement : MonoBehaviour {

    public Vector3 sliderOriginPosition;

    public float speed;

    public float distance;

    private Rigidbody _rigidbody;

    private Vector3 offset;

    public SliderMovement() {
        this.speed = 1f;
        this.distance = 1.67f;
    }

    public virtual void Awake() {
        this._rigidbody = this.GetComponent<Rigidbody>();
    }

    public virtual void Start() {
        this.sliderOriginPosition = this.GetComponent<Rigidbody>().position;
    }

    public virtual void FixedUpdate() {
        this.offset = new Vector3(0, 0, Mathf.Sin(Time.time) * this.distance);
        // MovePosition is called from FixedUpdate so the rigidbody moves in physics steps and
        // pushes the items resting on it.
        this._rigidbody.MovePosition(this.sliderOriginPosition + this.offset);
    }
}
