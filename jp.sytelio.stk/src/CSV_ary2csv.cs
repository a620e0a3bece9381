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

		//書込み
		[DllImport("ary2csv.dll", EntryPoint="?CSV_WriteLine@@YAHPAXPAPBDH@Z", CharSet=CharSet.Ansi)]
		public static extern int CSV_WriteLine(
			IntPtr	hFile,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPStr)] 
			string[]	lpAry,
			int	nAry
			);

		//終了
		[DllImport("ary2csv.dll", EntryPoint="?CSV_CloseFile@@YAHPAX@Z")]
		public static extern int CSV_CloseFile(
			IntPtr	hFile
			);
	}
}
