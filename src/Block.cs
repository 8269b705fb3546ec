/*
 * A board cell whose id sets its behaviour, with grid coordinates x and y and, for some ids, a hit
 * count shown through textCount. Ids 1 to 10 lose count on collisions with layer 8. At zero they
 * notify GManager, are removed through Board, and ids 7 to 10 start explosions that deal 999
 * damage. Ids 18 to 21 and 24 react instead to layer-8 triggers through PowerUp; id 21 also breaks
 * on collision and drops a BallAdd pickup. ScrollDown moves the block down rows, and BubbleAnim
 * and Shake give LeanTween feedback.
 */
using UnityEngine;
public class Block : MonoBehaviour
{
    public ScoreText textCount;
    /// <summary>
    /// Stays 100 until Setup assigns it, and Setup assigns it only when textCount is set.
    /// </summary>
    int count = 100;
    public int id;
    public int x;
    public int y;
    /// <summary>
    /// Set by the trigger and id-21 paths; this class never clears it except in Setup.
    /// </summary>
    public bool contacted;
    /// <summary>
    /// True while the text pulse runs, so that overlapping hits do not stack scale tweens.
    /// </summary>
    bool bubbleAnim = false;
    public SpriteRenderer sprite;
    public void Setup(int _x, int _y, int c)
    {
        // Blocks without a count label keep their current count, and their text object is not
        // activated.
        if (textCount != null)
        {
            textCount.gameObject.SetActive(true);
            count = c;
            textCount.SetScore(count);
        }
        x = _x;
        y = _y;
        contacted = false;
        SetColor();
        bubbleAnim = false;
    }

    void SetColor()
    {
        if (sprite != null)
        {
            // Colour cycles every 10 counts. For example, a count of 23 gives num 3, which is
            // blockColors[2], and a count of 40 gives num 0, raised to 10, which is
            // blockColors[9]. blockColors therefore needs at least 10 entries.
            int num = count % 10;
            if (num == 0)
            {
                num = 10;
            }
            sprite.color = GManager.Instance.blockColors[num -1];
        }

    }

    public void ScrollDown(int numTile)
    {
        y -= numTile;
        
        // A block pushed just below row 0 tweens to one tileSize under row 0's position and gets
        // no completion callback.
        if (y == -1)
        {
            LeanTween.moveLocal(this.gameObject, Board.Instance.GetTilePosition(x, 0) - new Vector2(0, Board.Instance.tileSize), 0.2f);
        }
        else
        {

            LeanTween.moveLocal(this.gameObject, Board.Instance.GetTilePosition(x, y), 0.2f).setOnComplete(OnScrollDownComplete);
        }

    }

    void OnScrollDownComplete()
    {
        // Snaps to the exact tile position in case the tween ended slightly off.
        this.transform.localPosition = Board.Instance.GetTilePosition(x, y);
        // Reaching row 0 shakes the block and plays the warning sound.
        if (y == 0)
        {
            Shake();
            SoundManager.Instance.PlaySoundFx(SoundName.Warning, 1f);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            SoundManager.Instance.PlaySoundFx(SoundName.Col, 1f);
            // Each collision deals the default damage of 1; TakeDamage decides by id whether this
            // does anything.
            TakeDamage();
        }
    }

    public int GetCount()
    {
        return count;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            PowerUp();
        }
    }

    void PowerUp()
    {
        // Ids 18, 19 and 20 spawn their effect at z = -5, and for rows at x = 0 or for columns at
        // y = -1. They then call Board's row, column or cross explosion with damage 1.
        switch (id)
        {
            case 18:
                {
                    Vector3 pos = this.transform.position;
                    pos.x = 0;
                    pos.z = -5;
                    SimplePool.Spawn("EffectH", pos, Quaternion.identity);
                    contacted =true;
                    Board.Instance.ExplodeH(this.y, 1);
                    SoundManager.Instance.PlaySoundFx(SoundName.Laser, 1f);
                }
                break;

            case 19:
                {
                    Vector3 pos = this.transform.position;
                    pos.y = -1;
                    pos.z = -5;

                    SimplePool.Spawn("EffectV", pos, Quaternion.identity);
                    contacted = true;
                    Board.Instance.ExplodeV(this.x, 1);
                    SoundManager.Instance.PlaySoundFx(SoundName.Laser, 1f);
                }
                break;

            case 20:
                {
                    Vector3 pos = this.transform.position;
                    pos.x = 0;
                    pos.z = -5;
                    SimplePool.Spawn("EffectH", pos, Quaternion.identity);
                    Vector3 pos2 = this.transform.position;
                    pos2.y = -1;
                    pos2.z = -5;
                    SimplePool.Spawn("EffectV", pos2, Quaternion.identity);
                    contacted = true;
                    Board.Instance.ExplodeVH(this.x, this.y, 1);
                    SoundManager.Instance.PlaySoundFx(SoundName.Laser, 1f);
                }
                break;
            // Same outcome as a collision on id 21: violet burst, a BallAdd pickup at this spot,
            // and removal of the block.
            case 21:
                {
                    SimplePool.Spawn("EffectBreakViolet", this.transform.position, Quaternion.identity);
                    contacted = true;
                    SimplePool.Spawn("BallAdd", this.transform.position, Quaternion.identity);
                    Board.Instance.DestroyBlock(this);
                }
                break;
            case 24:
                {
                    // Id 24 is only marked; Ball redirects itself on its own trigger with this
                    // block.
                    contacted = true;
                }
                break;

            default:
                break;
        }
    }

    public void DestroyEffect()
    {
        // Ids 18, 19, 20 and 24 get the blue break effect and id 21 the violet one; any other id
        // spawns nothing.
        switch (id)
        {
            case 18:
                {
                    SimplePool.Spawn("EffectBreakBlue", this.transform.position, Quaternion.identity);
                }
                break;

            case 19:
                {
                    SimplePool.Spawn("EffectBreakBlue", this.transform.position, Quaternion.identity);
                }
                break;

            case 20:
                {
                    SimplePool.Spawn("EffectBreakBlue", this.transform.position, Quaternion.identity);
                }
                break;
            case 21:
                {
                    SimplePool.Spawn("EffectBreakViolet", this.transform.position, Quaternion.identity);
                }
                break;
            case 24:
                {
                    SimplePool.Spawn("EffectBreakBlue", this.transform.position, Quaternion.identity);
                }
                break;
            default:
                break;
        }
    }


    public void TakeDamage(int damage = 1)
    {
        // Only ids 1 to 10 carry a count, and these paths assume textCount is assigned, since
        // SetScore is called on it.
        if (id >= 1 && id <= 10)
        {
            BubbleAnim();
            // Count is clamped at 0 so the label never goes negative. The colour is not refreshed
            // on the breaking hit. For example, a count of 3 hit for 5 ends at 0 and breaks.
            count -= damage;
            if (count <= 0)
            {
                count = 0;
            }
            else
            {
                SetColor();
            }
            textCount.SetScore(count);
            if (count <= 0)
            {
                // GManager is notified before Board removes the block, so it still sees the
                // block's state.
                GManager.Instance.OnBreakBlock(this);
                Board.Instance.DestroyBlock(this);

                // Ids 1 and 2 spawn an orange burst and ids 3 to 6 spawn nothing here. Ids 7, 8
                // and 9 clear this block's row, column or both, and id 10 clears a square around x
                // and y. All of these pass 999 as damage, against the 1 used by PowerUp.
                switch (id)
                {
                    case 1:
                        {
                            SimplePool.Spawn("EffectBreakOrange", this.transform.position, Quaternion.identity);
                        }
                        break;
                    case 2:
                        {
                            SimplePool.Spawn("EffectBreakOrange", this.transform.position, Quaternion.identity);
                        }
                        break;

                    case 7:
                        {
                            Vector3 pos = this.transform.position;
                            pos.x = 0;
                            pos.z = -5;
                            SimplePool.Spawn("EffectHRed", pos, Quaternion.identity);
                            Board.Instance.ExplodeH(this.y, 999);
                            SoundManager.Instance.PlaySoundFx(SoundName.Bomb, 1f);
                        }
                        break;

                    case 8:
                        {


                            Vector3 pos = this.transform.position;
                            pos.y = -1;
                            pos.z = -5;
                            SimplePool.Spawn("EffectVRed", pos, Quaternion.identity);
                            Board.Instance.ExplodeV(this.x, 999);
                            SoundManager.Instance.PlaySoundFx(SoundName.Bomb, 1f);
                        }
                        break;

                    case 9:
                        {
                            Vector3 pos = this.transform.position;
                            pos.x = 0;
                            pos.z = -5;
                            SimplePool.Spawn("EffectHRed", pos, Quaternion.identity);
                            Vector3 pos2 = this.transform.position;
                            pos2.y = -1;
                            pos2.z = -5;
                            SimplePool.Spawn("EffectVRed", pos2, Quaternion.identity);
                            Board.Instance.ExplodeVH(this.x, this.y, 999);
                            SoundManager.Instance.PlaySoundFx(SoundName.Bomb, 1f);
                        }
                        break;

                    case 10:
                        {
                            Board.Instance.ExplodeSquare(this.x, this.y, 999);
                            SoundManager.Instance.PlaySoundFx(SoundName.Bomb, 1f);
                        }
                        break;

                    default:
                        break;
                }
            }
        }
        else
        {
            // Outside ids 1 to 10, only id 21 reacts to collision damage; the rest ignore it.
            switch (id)
            {
                case 21:
                    {
                        contacted = true;
                        SimplePool.Spawn("EffectBreakViolet", this.transform.position, Quaternion.identity);
                        SimplePool.Spawn("BallAdd", this.transform.position, Quaternion.identity);
                        Board.Instance.DestroyBlock(this);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void BubbleAnim()
    {
        if (textCount != null && bubbleAnim == false)
        {
            bubbleAnim = true;
            Vector3[] scales = new Vector3[2] { new Vector3(1.3f, 1.3f, 1.3f), new Vector3(1f, 1f, 1f) };
            textCount.transform.localScale = scales[1];
            // Grows the label to 1.3 over 0.1 s, then back to 1 over 0.1 s. The flag clears only
            // after the second step, so hits within that 0.2 s do not restart the pulse.
            LeanTween.scale(textCount.gameObject, scales[0], 0.1f).setOnComplete(delegate
            {
                LeanTween.scale(textCount.gameObject, scales[1], 0.1f).setOnComplete(delegate
                {
                    {
                        textCount.gameObject.transform.localScale = scales[1];
                        bubbleAnim = false;
                    }
                });
            });
        }
    }

    public void Shake()
    {
        float shakeAmt = 15f;
        float shakePeriodTime = 0.04f;
        
        // Four chained z rotations of +15, -30, +30 and -15 degrees over 0.04, 0.08, 0.08 and 0.04
        // s add to zero over 0.24 s. The final reset removes any leftover drift.
        LeanTween.rotateAroundLocal(gameObject, new Vector3(0, 0, 1), shakeAmt, shakePeriodTime).setOnComplete(delegate
            {
                LeanTween.rotateAroundLocal(gameObject, new Vector3(0, 0, 1), -shakeAmt * 2f, shakePeriodTime * 2f).setOnComplete(delegate
                {
                    LeanTween.rotateAroundLocal(gameObject, new Vector3(0, 0, 1), shakeAmt * 2f, shakePeriodTime * 2f).setOnComplete(delegate
                    {
                        LeanTween.rotateAroundLocal(gameObject, new Vector3(0, 0, 1), -shakeAmt, shakePeriodTime).setOnComplete(delegate
                        {
                            this.transform.localRotation = Quaternion.identity;
                        });
                    });
                });
            });
    }
}
