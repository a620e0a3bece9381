class Traveler
{
	public static short[] m_swNP;	// people per traveler; filled by the caller
}
