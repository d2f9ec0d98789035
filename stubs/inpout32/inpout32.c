/* Stand-in for the parallel-port driver inpout32.dll (Out32, Inp32), which writes and reads the
   real LPT registers. Here the registers are kept in memory: Inp32 returns what Out32 last wrote
   to the same address, 0 before any write. */

static unsigned char registers[65536];

void Out32(short address, short data)
{
	registers[(unsigned short)address] = (unsigned char)data;
}

short Inp32(short address)
{
	return registers[(unsigned short)address];
}
