// Stand-in for the Etcetera plug-in's native print call (_etceteraPrintFile): records each file asked to print.
#include <stdlib.h>
#include <string.h>

static char *printed;   /* the paths asked to print, each followed by '\n' */
static size_t printedLength;

void _etceteraPrintFile(const char *filePath)
{
	size_t n = strlen(filePath ? filePath : "");
	printed = realloc(printed, printedLength + n + 2);
	memcpy(printed + printedLength, filePath ? filePath : "", n);
	printedLength += n;
	printed[printedLength++] = '\n';
	printed[printedLength] = 0;
}

const char *native_printed_files(void) { return printed ? printed : ""; }
void native_clear_printed(void) { free(printed); printed = NULL; printedLength = 0; }
