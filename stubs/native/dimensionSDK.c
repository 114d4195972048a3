/* dimensionSDK.c - stand-in for the "Doki" 3D volume camera SDK (dimensionSDK.dll).
   Instead of a camera it looks at the one-package scene of scene.h (file named by VOLUME_SCENE)
   and answers with its sizes, its corners and a 640x480 BGR picture of it. */
#include <stdbool.h>
#include "scene.h"

#define W 640
#define H 480

typedef struct { int length, width, height; } DimensionParameters;

static int opened;

int DimensionSDK_Reversion(char *ver)
{
    if (!ver) return 0;
    strcpy(ver, "DimensionSDK stand-in 1.0");
    return 1;
}

int DimensionSDK_Open(void) { opened = 1; return 1; }

int DimensionSDK_Close(void) { opened = 0; return 1; }

bool DimensionSDK_CalibrateSystem(int x, int y, int w, int h, int reInit)
{
    (void)reInit;
    return opened && x >= 0 && y >= 0 && w > 0 && h > 0 && x + w <= W && y + h <= H;
}

/* 1: package measured, 0: empty scene, negative: not open / no buffers */
int DimensionSDK_Run(DimensionParameters *dp, unsigned char *img)
{
    scene_t s;
    if (!opened) return -1;
    if (!dp || !img) return -2;
    int found = scene_read(&s);
    scene_draw(&s, W, H, img, 0);
    dp->length = (int)lround(s.l);
    dp->width = (int)lround(s.w);
    dp->height = (int)lround(s.h);
    return found;
}

bool DimensionSDK_GetObjCoordinate(int *pt)
{
    scene_t s;
    double c[8];
    if (!opened || !pt) return false;
    int found = scene_read(&s);
    scene_corners(&s, W, H, c);
    for (int i = 0; i < 8; i++) pt[i] = found ? (int)lround(c[i]) : 0;
    return found;
}
