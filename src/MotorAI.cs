using UnityEngine;

// The bike.
public class MotorAI : MonoBehaviour {
    // The current speed in m/s, set by the race.
    public float speed = 0f;

    public float GetCurrentSpeed() {
        return speed;
    }

    // One gear a band of 10 m/s, 1 to 5, one a gear texture of the HUD.
    public int GetGear() {
        return System.Math.Min((int)(speed / 10f) + 1, 5);
    }
}
