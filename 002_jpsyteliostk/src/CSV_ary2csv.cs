using System;
using System.Runtime.InteropServices;

namespace jp.sytelio.stk
{
	/// <summary>
	/// ary2csv.DLL(ary2csv.cpp)に対するImport
	/// </summary>
	class CSV_ary2csv
	{
		//入力
		[DllImport("ary2csv.dll", EntryPoint="?CSV_CreateFile_WRITE@@YAPAXPBD@Z", CharSet=CharSet.Ansi)]
		public static extern IntPtr CSV_CreateFile_WRITE(
			[MarshalAs(UnmanagedType.LPStr)] 
			System.Text.StringBuilder	lpFileName
			);
	}
}
