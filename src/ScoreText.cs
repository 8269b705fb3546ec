/*
 * Shows a number from 0 to 999 as a centred row of digit sprites. Each frame it copies this
 * object's SpriteRenderer colour onto every digit, so colour changes on the parent reach them.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    public SpriteRenderer[] m_Characters;
    public Sprite[] m_SpriteList;
    SpriteRenderer m_Renderer;
    // Use this for initialization
    void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Renderer)
        {
            for (int i = 0; i < m_Characters.Length; i++)
            {
                m_Characters[i].color = m_Renderer.color;
            }
        }
    }

    public void SetLayer(string name, int num)
    {
        for (int i = 0; i < m_Characters.Length; i++)
        {
            m_Characters[i].sortingLayerName = name;
            m_Characters[i].sortingOrder = num;
        }
    }

    public void SetScore(int score)
    {
        // Negative scores leave the current digits as they are.
        if (score < 0)
            return;
        //Reset.
        for (int i = 0; i < m_Characters.Length; i++)
        {
            m_Characters[i].gameObject.SetActive(false);
        }
        // Max 999
        if (score > 999)
            score = 999;
        //"Enable".
        string scoreString = score.ToString();//"999"
        float total = 0;
        //Show number.
        for (int i = 0; i < scoreString.Length; i++)
        {
            m_Characters[i].gameObject.SetActive(true);
            //Change sprite.
            m_Characters[i].sprite = m_SpriteList[scoreString[i] - 48];
            //Count
            total = total + m_Characters[i].bounds.size.x;
        }
        //Position.
        float x = -total / 2;
        for (int i = 0; i < scoreString.Length; i++)
        {
            m_Characters[i].transform.position = transform.position + new Vector3(x + m_Characters[i].bounds.size.x / 2, 0, 0);
            //Next.
            x = x + m_Characters[i].bounds.size.x;
        }
    }

}
