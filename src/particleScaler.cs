using UnityEngine;

public class particleScaler : MonoBehaviour
{

    public Camera cameraMain;
    // Use this for initialization
    void Start()
    {
        float height = cameraMain.orthographicSize;
        float ratio = cameraMain.aspect;
        ParticleSystem particle = GetComponent<ParticleSystem>();
        ParticleSystem.ShapeModule shape = particle.shape;
        // Width tracks the orthographic half-height plus a margin; depth divides by aspect, so a 5
        // size on a 0.5 aspect gives 10.
        shape.scale = new Vector3(height + 0.5f, 0f, height / ratio);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
