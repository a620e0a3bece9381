/// <summary>
/// Holds the ids of travelers waiting for a ride, with -1 marking a vacated slot that addTraveler
/// fills before appending.
/// </summary>
class WaitingRide
{
    public short[] m_swT;

    public void addTraveler(int tr)
    {
        if(null != m_swT) {
            for (int i=0; i<m_swT.Length; ++i) {
                if (m_swT[i] < 0) {
                    m_swT[i] = (short)tr;
                    return;
                }
            }
        }
        m_swT = QUABEREXLib.arrayadd(m_swT, (short)tr);
    }

    public void clearTraveler()
    {
        m_swT = null;
    }

    public void delTraveler(int tr)
    {
        int i = size();
        while(--i >= 0) {
            // Only the last matching entry is cleared.
            if(tr == m_swT[i]) {
                m_swT[i] = -1;
                break;
            }
        }
    }

    public int getNum()
    {
        if (null == m_swT)
            return 0;
        int n = 0;
        for (int i=m_swT.Length-1; i>=0; --i) {
            // Counts people rather than entries: each waiting traveler adds its Traveler.m_swNP
            // value.
            if (m_swT[i] >= 0)
                n += Traveler.m_swNP[m_swT[i]];
        }
        return n;
    }

    public int size()
    {
        return m_swT.Length;
    }

}
