/*
 * Spins the object about Z every frame and shows its first child after 0.4 seconds; RealHide stops
 * that child's particles.
 */
using UnityEngine;

public class LoadingSpin : MonoBehaviour
{
    float rot;
    bool stop = false;

    void Start()
    {
        Invoke("Show", 0.4f);
    }

    void Update()
    {
        if (!stop)
        {
            // Scaling by frame time keeps the spin at 500 degrees per second.
            rot -= 500 * Time.deltaTime;
            transform.localRotation = Quaternion.Euler(0, 0, rot);
        }
    }
    void Show()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
    public void RealHide()
    {
        transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
        transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
    }
}
