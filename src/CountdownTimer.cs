using UnityEngine;

/// <summary>
/// Counts m_time down to 0 while the round runs; reaching 0 ends the round.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
    public float m_time = 60;
    public int m_seconds;
    public float m_miliseconds;

    void Update()
    {
        if (easy.me.isfinish) return;
        m_time = Mathf.Max(0, m_time - Time.deltaTime);
        m_seconds = (int)m_time;
        m_miliseconds = (m_time - m_seconds) * 1000;
        if (m_time == 0)
        {
            easy.me.finish("CountdownTimer");
        }
    }
}
