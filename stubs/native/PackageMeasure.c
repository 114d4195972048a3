/* PackageMeasure.c - stand-in for the "ShiYin" 3D volume camera SDK (PackageMeasure.dll).
   Instead of a camera it looks at the one-package scene of scene.h (file named by VOLUME_SCENE):
   frames hold a 640x480 16-bit depth image and a 1280x960 colour image of it, GetVolume gives
   its sizes and corners, and the TY_PM_TYPE properties are kept. Codes are TY_STATUS_LIST's. */
#include <time.h>
#include "scene.h"

enum { OK = 0, NOT_INITED = -1002, INVALID_PARAMETER = -1006, INVALID_FEATURE = -1009,
       WRONG_SIZE = -1011, NO_DATA = -1018, NO_BUFFER = -1019, NULL_POINTER = -1020 };
enum { DW = 640, DH = 480, CW = 1280, CH = 960, DEPTH_CAM = 0x00010000, RGB_CAM = 0x00100000 };
#define DEPTH_ROI 0x30040103

typedef struct {
    uint64_t timestamp;
    int32_t imageIndex, status, componentID, size;
    void *buffer;
    int32_t width, height, pixelFormat, reserved[8];
} TY_IMAGE_DATA;

typedef struct {
    void *userBuffer;
    int32_t bufferSize, validCount, reserved[6];
    TY_IMAGE_DATA image[10];
} TY_FRAME_DATA;

typedef struct {
    char type, rsvd0[3];
    float sizeX, sizeY, sizeZ, boundingVolume, integeralVolume, centerPosX, centerPosY, posAngle;
    int32_t rsvd1[3];
    float pixelPoints[8], pixelPointsRGB[8];
} TYPackageInfo;

/* property ids and their byte sizes as the type in their names says (int/bool/float 4, int2 8,
   float3 12, int4 16); a negative size is float3n: any count of 12-byte triples */
static const struct { int id, size; } props[] = {
    {0x30040101, 4}, {0x30040102, 4}, {0x30040103, 16}, {0x30040104, 16}, {0x30040105, 4},
    {0x30040106, 4}, {0x30040107, 4}, {0x30040108, 8}, {0x30040109, 4}, {0x3004010A, 4},
    {0x3004010B, 4}, {0x3004010C, 16}, {0x3004010D, 4}, {0x3004010E, 12}, {0x3004010F, 12},
    {0x30040110, -12}, {0x30040111, 4}, {0x30040112, 8}, {0x30040113, 4}, {0x30040114, 8},
    {0x30040115, 4}, {0x30040116, 4}, {0x30040117, 4}, {0x30040118, 4}, {0x30040119, 4},
    {0x3004011A, 4}, {0x3004011B, 4}, {0x3004011E, 4}, {0x30040120, 4}, {0x30040121, 4},
    {0x30040123, 4}, {0x20010104, 4} };
#define NPROP (int)(sizeof props / sizeof props[0])
#define MAXLEN 192
static unsigned char pval[NPROP][MAXLEN];
static int plen[NPROP];

static int inited, grabDepth, grabColor, frameIndex;

int TYVolumeSystemInit(int depth, int color)
{
    if (!depth && !color) return INVALID_PARAMETER;
    grabDepth = depth; grabColor = color; inited = 1;
    return OK;
}

int TYVolumeSystemDeinit(void)
{
    if (!inited) return NOT_INITED;
    inited = 0;
    return OK;
}

/* index of the property, or a status when the call cannot go on */
static int prop_check(int id, void *buf, int len, int *idx)
{
    if (!inited) return NOT_INITED;
    if (!buf) return NULL_POINTER;
    for (int i = 0; i < NPROP; i++)
        if (props[i].id == id) {
            int sz = props[i].size;
            if (sz > 0 ? len != sz : len <= 0 || len > MAXLEN || len % -sz) return WRONG_SIZE;
            *idx = i;
            return OK;
        }
    return INVALID_FEATURE;
}

int TYVolumeSystemWriteProperty(int id, void *buf, int len)
{
    int i, st = prop_check(id, buf, len, &i);
    if (st) return st;
    memcpy(pval[i], buf, len);
    plen[i] = len;
    return OK;
}

int TYVolumeSystemReadProperty(int id, void *buf, int len)
{
    int i, st = prop_check(id, buf, len, &i);
    if (st) return st;
    memset(buf, 0, len);
    memcpy(buf, pval[i], plen[i] < len ? plen[i] : len);
    return OK;
}

static void add_image(TY_FRAME_DATA *f, unsigned char **p, const scene_t *s, int comp, int w, int h, int bpp)
{
    struct timespec ts;
    TY_IMAGE_DATA *im = &f->image[f->validCount++];
    clock_gettime(CLOCK_MONOTONIC, &ts);
    im->timestamp = (uint64_t)ts.tv_sec * 1000000 + ts.tv_nsec / 1000;
    im->imageIndex = frameIndex;
    im->componentID = comp;
    im->width = w; im->height = h; im->size = w * h * bpp;
    im->buffer = *p;
    scene_draw(s, w, h, *p, comp == DEPTH_CAM);
    *p += im->size;
}

int TYVolumeSystemGetImage(TY_FRAME_DATA *f, int timeout_ms)
{
    scene_t s;
    unsigned char *p;
    (void)timeout_ms;
    if (!inited) return NOT_INITED;
    if (!f || !f->userBuffer) return NULL_POINTER;
    if (f->bufferSize < (grabDepth ? DW * DH * 2 : 0) + (grabColor ? CW * CH * 3 : 0)) return NO_BUFFER;
    scene_read(&s);
    memset(f->image, 0, sizeof f->image);
    f->validCount = 0;
    p = f->userBuffer;
    if (grabDepth) add_image(f, &p, &s, DEPTH_CAM, DW, DH, 2);
    if (grabColor) add_image(f, &p, &s, RGB_CAM, CW, CH, 3);
    frameIndex++;
    return OK;
}

/* the background plane is taken from the rectangle written to ID_PM_int4_DEPTH_ROI */
int TYVolumeSystemCalib(void)
{
    int r[4], i;
    if (!inited) return NOT_INITED;
    for (i = 0; props[i].id != DEPTH_ROI; i++) ;
    memcpy(r, pval[i], sizeof r);
    if (plen[i] != 16 || r[0] < 0 || r[1] < 0 || r[2] <= 0 || r[3] <= 0 || r[0] + r[2] > DW || r[1] + r[3] > DH)
        return INVALID_PARAMETER;
    return OK;
}

int TYVolumeSystemGetVolume(TYPackageInfo *res)
{
    scene_t s;
    double d[8], c[8];
    if (!inited) return NOT_INITED;
    if (!res) return NULL_POINTER;
    memset(res, 0, sizeof *res);
    if (!scene_read(&s)) return NO_DATA;
    scene_corners(&s, DW, DH, d);
    scene_corners(&s, CW, CH, c);
    res->sizeX = s.l; res->sizeY = s.w; res->sizeZ = s.h;
    res->boundingVolume = res->integeralVolume = s.l * s.w * s.h;
    res->posAngle = s.a;
    for (int i = 0; i < 8; i++) {
        res->pixelPoints[i] = d[i];
        res->pixelPointsRGB[i] = c[i];
        if (i % 2) res->centerPosY += d[i] / 4; else res->centerPosX += d[i] / 4;
    }
    return OK;
}
