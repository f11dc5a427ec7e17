/*
 * Slides a spawned panel from its offset start back to its spawn point while fading it in. The
 * panel destroys itself when "DestroyPanels" is broadcast.
 */
using UnityEngine;

public class PanelAnimator : MonoBehaviour
{
    public Vector3 originPos;
    public float offsetX;
    public float offsetY;
    public float moveSpeed;
    public float fadeInSpeed;

    void Start()
    {
        // The spawn point is the resting place; the panel is pushed out by the offset from there.
        originPos = transform.position;
        transform.position = new Vector3(transform.position.x + offsetX, transform.position.y + offsetY, transform.position.z);
        gameObject.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);

        Messenger.AddListener("DestroyPanels", OnDestroyPanels);
    }

    void FixedUpdate()
    {
        transform.position = Vector3.MoveTowards(transform.position, originPos, Time.deltaTime * moveSpeed);
        gameObject.GetComponent<tk2dSprite>().color = Color.Lerp(gameObject.GetComponent<tk2dSprite>().color, new Color(1, 1, 1, 1), Time.deltaTime * fadeInSpeed);
    }

    void OnDestroyPanels()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Removes the listener so later broadcasts don't call a destroyed panel.
        if (Messenger.eventTable.ContainsKey("DestroyPanels"))
        {
            Messenger.RemoveListener("DestroyPanels", OnDestroyPanels);
        }
    }
}
