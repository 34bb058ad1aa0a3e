/*
 * Scrolls the renderer's material texture offset by speedX and speedY per second while isPlay is
 * true, keeping each axis's offset wrapped below 1.
 */
using UnityEngine;

[AddComponentMenu("BeldaLia/Effect/SimpleUVAnimation")]
public class SimpleUVAnimation : MonoBehaviour
{


    /// <summary>
    /// Awake sets this to the most recently awakened instance, and OnDestroy of any instance clears
    /// it.
    /// </summary>
    public static SimpleUVAnimation instance;

    public bool isPlay = false;

    public float speedX = 0.1f;
    public float speedY = 0;

    private Vector2 now;

    void Awake()
{
	instance = this;
}
    Material m_mat;
    float m_elaspe;
    // Use this for initialization
    void Start()
    {
        now = Vector2.zero;
        Renderer ren = GetComponent<Renderer>();
        if (ren != null)
        {
            // Renderer.material returns this renderer's own material copy, which OnDestroy
            // destroys.
            m_mat = ren.material;
        }
    }

    void Update()
    {
        if (!isPlay) return;
        now.x += Time.deltaTime * speedX;
        if (now.x > 1)
        {
            // Keeps only the fractional part, so 1.03 becomes 0.03.
            now.x = now.x - Mathf.Floor(now.x);
        }

        now.y += Time.deltaTime * speedY;
        if (now.y > 1)
        {
            now.y = now.y - Mathf.Floor(now.y);
        }

        m_mat.mainTextureOffset = now;
    }

    void OnDestroy()
    {
		instance = null;
        if (m_mat)
        {
            GameObject.DestroyImmediate(m_mat);
        }
    }
}
