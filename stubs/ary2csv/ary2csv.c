/* Stand-in for ary2csv.dll, the native CSV writer that jp.sytelio.stk imports (CSV_ary2csv.cs):
   the entries it calls, built by gcc into libary2csv.so and mapped by jp.sytelio.stk.dll.config. */
#include <stdio.h>

/* opens name + ".csv" for writing; backslashes in name become '/' */
void *CSV_CreateFile_WRITE(const char *name)
{
	char path[4096];
	char *p;

	snprintf(path, sizeof path, "%s.csv", name);
	for (p = path; *p; ++p)
		if (*p == '\\')
			*p = '/';
	return fopen(path, "w");
}

/* writes the n strings of ary as one row */
int CSV_WriteLine(void *file, const char **ary, int n)
{
	int i;

	for (i = 0; i < n; ++i)
		fprintf(file, i ? ",%s" : "%s", ary[i]);
	return fputs("\n", file) >= 0;
}

int CSV_CloseFile(void *file)
{
	return fclose(file) == 0;
}
