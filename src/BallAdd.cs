/*
 * A pooled pickup ball that uses the current ball sprite and falls with a fixed downward impulse
 * of (0, -10). When it hits layer 11, it snaps to the anchor's y and tweens to the anchor over
 * 0.25 s. On completion it adds numAdd balls through GManager and despawns.
 */
using UnityEngine;
public class BallAdd : MonoBehaviour
{
    public Rigidbody2D rigidBody;
    public CircleCollider2D circleCollider;
    public SpriteRenderer sprite;
    /// <summary>
    /// Number of balls granted on arrival; the default is one.
    /// </summary>
    public int numAdd = 1;
    private void Awake()
    {
        GManager.Instance.PushToBallAddList(this);
    }

    private void OnEnable()
    {
        sprite.sprite = GManager.Instance.ballSprites[GManager.Instance.playerInfo.m_UsingBall];

        circleCollider.enabled = true;
        // Zeroing the velocity first makes every pooled reuse fall at the same speed.
        rigidBody.velocity = new Vector2(0, 0);
        rigidBody.AddForce(new Vector2(0,-10), ForceMode2D.Impulse);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            rigidBody.velocity = new Vector2(0, 0);
            circleCollider.enabled = false;
            // Takes the anchor with no position argument, unlike Ball, which passes its own
            // position.
            Vector3 newPos = GManager.Instance.GetAnchorPos();

            Vector3 pos = this.transform.position;
            pos.y = newPos.y;
            transform.position = pos;
            LeanTween.move(gameObject, newPos, 0.25f).setOnComplete(MoveBackComplete);
        }
    }

    void MoveBackComplete()
    {
        GManager.Instance.AddBall(numAdd);
        SimplePool.Despawn(this.gameObject);
    }

    public void ForceDespawn()
    {
        // Guarded so that an inactive pickup is not despawned again; cancelling the tween also
        // stops AddBall from firing.
        if (gameObject.activeInHierarchy)
        {
            LeanTween.cancel(gameObject);
            rigidBody.velocity = new Vector2(0, 0);
            circleCollider.enabled = false;
            SimplePool.Despawn(this.gameObject);
        }
    }
}
