/*
 * Acts as an invisible sample point for parking coverage. Each pixel adds itself to ProgressNum
 * and counts toward CurrentProgress while it overlaps a ParkingPlace-layer collider.
 */
using UnityEngine;

public class ParkingPixel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().enabled = false;
        // The total relies on PlayerCarTriggers.Awake zeroing the counters before these Start
        // calls run.
        PlayerCarTriggers.ProgressNum++;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("ParkingPlace"))
        {
            PlayerCarTriggers.CurrentProgress++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("ParkingPlace"))
        {
            PlayerCarTriggers.CurrentProgress--;
        }
    }
}
