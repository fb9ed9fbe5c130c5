// Stand-in for the stylus plug-in's native listener (_startStylusListener): records each start.
static int starts;

void _startStylusListener(void) { starts++; }
int native_stylus_listener_starts(void) { return starts; }
void native_clear_stylus(void) { starts = 0; }
