/*
 * Breakable glass: when hit, it hides its sprite and collider and throws its prepared fragment
 * pieces apart with impulses.
 */
using UnityEngine;
/// <summary>
/// 打碎以后生成一堆碎片
/// </summary>
public class GlassFragment : DestroableBase
{
    public GameObject fragments;
    private SpriteRenderer srenderer;   // 玻璃的精灵图片
    public GlassFragment() { }
    private void Start()
    {
        srenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
    }


    public override void GetHit(Vector3 shootPoint, Vector3 direction, float Addpower = 1f)
    {
        srenderer.enabled = false;
        fragments.SetActive(true);
        GetComponent<Collider2D>().enabled = false;

        Rigidbody2D[] rigid = fragments.GetComponentsInChildren<Rigidbody2D>();

        foreach (Rigidbody2D r in rigid)
        {
            float x = r.transform.localPosition.x;
            float y = r.transform.localPosition.y + 0.3f;
            // Pieces higher up and further out fly harder; a piece at local (1, 0.2) gets 0.1
            // along right plus 1.0 up, times Addpower.
            Vector3 power = (x * transform.right * 0.1f) + (y * transform.up * 2);
            r.AddForce(power * Addpower, ForceMode2D.Impulse);
        }
    }


}
