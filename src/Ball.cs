/*
 * Launches a pooled ball and brings it back to the anchor. Each time it is enabled, it takes its
 * sprite and collider radius from the ball the player is using and is launched with GManager's
 * shootDir as an impulse. A hit on layer 11, or a call to ForceMoveBack, stops it and turns its
 * collider off. It then tweens for 0.25 s to the anchor position from GManager, reports to
 * GManager, and goes back to SimplePool. The shooting flag is true from enable until the ball
 * stops and is read through IsShooting.
 */
using System;
using UnityEngine;
public class Ball : MonoBehaviour
{
    public Rigidbody2D rigidBody;
    public CircleCollider2D circleCollider;
    public SpriteRenderer sprite;
    bool shooting = false;
    private void Awake()
    {
        // Registers once per instance, so a pooled ball that is re-enabled is not added again.
        GManager.Instance.PushToBallList(this);
    }

    private void OnEnable()
    {
        sprite.sprite = GManager.Instance.ballSprites[GManager.Instance.playerInfo.m_UsingBall];

        int ballIndex = GManager.Instance.playerInfo.m_UsingBall;
        // Ball indices 14 and above get the larger radius of 0.22; all others use 0.1475.
        if (ballIndex >= 14)
        {
            circleCollider.radius = 0.22f;
        }
        else
        {
            circleCollider.radius = 0.1475f;
        }

        circleCollider.enabled = true;
        // Velocity is cleared before the impulse so that a reused pooled ball does not keep its
        // old speed.
        rigidBody.velocity = new Vector2(0, 0);
        rigidBody.AddForce(GManager.Instance.shootDir,ForceMode2D.Impulse);
        shooting = true;
    }

    void OnDisable()
    {
        shooting = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            shooting = false;
            rigidBody.velocity = new Vector2(0, 0);
            // Turning the collider off keeps further contacts from disturbing the return tween.
            circleCollider.enabled = false;
            Vector3 newPos = GManager.Instance.GetAnchorPos(this.transform.position);

            // Snapping y to the anchor's y first means the 0.25 s tween moves only along x.
            Vector3 pos = this.transform.position;
            pos.y = newPos.y;
            transform.position = pos;
            LeanTween.move(gameObject, newPos, 0.25f).setOnComplete(MoveBackComplete);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching any trigger whose name contains "Block24" throws the ball again in a random
        // direction from GManager.
        if (collision.gameObject.name.Contains("Block24"))
        {
            rigidBody.velocity = new Vector2(0, 0);
            rigidBody.AddForce(GManager.Instance.GetRandomForce(), ForceMode2D.Impulse);
        }
    }

    void MoveBackComplete()
    {
        // GManager is told before the ball is despawned, while this reference is still active.
        GManager.Instance.OnBallMoveBackComplete(this);
        SimplePool.Despawn(this.gameObject);
    }

    public void ForceMoveBack()
    {
        shooting = false;
        rigidBody.velocity = new Vector2(0, 0);
        circleCollider.enabled = false;
        // Unlike the collision path, y is not snapped here, so the ball tweens straight to the
        // anchor from wherever it is.
        Vector3 newPos = GManager.Instance.GetAnchorPos(this.transform.position);

        LeanTween.move(gameObject, newPos, 0.25f).setOnComplete(MoveBackComplete);
    }

    public bool IsShooting()
    {
        return shooting;
    }

    public void ForceDespawn()
    {
        // Cancelling the tween stops MoveBackComplete from running later, so the ball is not
        // reported or despawned twice.
        if (gameObject.activeInHierarchy)
        {
            LeanTween.cancel(gameObject);
            shooting = false;
            rigidBody.velocity = new Vector2(0, 0);
            circleCollider.enabled = false;
            SimplePool.Despawn(this.gameObject);
        }
    }
}
