// Stand-in for the "native" plug-in library that CallNativeCode imports: add.
float add(float x, float y) { return x + y; }
