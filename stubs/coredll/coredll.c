/* Stand-in for coredll.dll, the Windows CE system library, of which the program calls
   AlphaBlend alone. It has no access to the pixels behind Mono's device contexts, so it
   answers success and draws nothing. Built with gcc into libcoredll.so beside the program,
   where Mono's P/Invoke finds it for coredll.dll. */
typedef struct { unsigned char op, flags, alpha, format; } BlendFunction;

int AlphaBlend(void *hdcDest, int xDest, int yDest, int cxDest, int cyDest,
               void *hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc, BlendFunction blend)
{
    return 1;
}
