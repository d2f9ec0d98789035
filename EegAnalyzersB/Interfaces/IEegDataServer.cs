using System;
using System.Runtime.InteropServices;

namespace EegAnalyzersB.Interfaces
{
	[ComVisible(false)]
	public	delegate void OnGetScanPositionDelegate( out System.UInt32	scan );
}
