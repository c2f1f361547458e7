// Stand-in for NTSoftReg, the client of the registration (licence) server, which cannot be had
// here. It never registers anything: every check and registration is refused.
using System;

namespace NTSoftReg
{
	public class HardWareInfo
	{
		public string GetCpuID()
		{
			return Environment.MachineName;
		}
	}

	public class SoftWareRegister
	{
		// -1: not registered.
		public int GetSoftState(string EntNo, string CpuCode, string SoftId, out DateTime UseEndTime)
		{
			UseEndTime = new DateTime(1900, 1, 1);
			return -1;
		}

		// -2: the registration failed.
		public int EntRegist(string EntNo, string EntName, string CpuCode, string SoftId, string SoftName)
		{
			return -2;
		}

		// -1: the activation code is refused.
		public int CodeRegist(string SoftId, string CpuCode, string Code)
		{
			return -1;
		}
	}
}
