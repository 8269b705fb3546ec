/*
 * After each enable, counts m_TimeDestroy seconds, then despawns the object through SimplePool or,
 * with usePool off, deactivates it. Counting stops until the next OnEnable.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour
{
	float m_CountDown;
	bool m_Counting;
	public float m_TimeDestroy = 3;
	public bool usePool = true;

	private void OnEnable ()
	{
		m_CountDown = m_TimeDestroy;
		m_Counting = true;
	}

	void OnDisable() 
	{
		this.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_Counting) 
		{
			m_CountDown -= Time.deltaTime;
			if (m_CountDown <= 0) 
			{
				if(usePool)
				{
					SimplePool.Despawn(this.gameObject);
				}
				else
				{
					this.gameObject.SetActive(false);

				}
				m_CountDown = m_TimeDestroy;
				m_Counting = false;
			}
		}
	}
}
