/* scene.h - shared by the 3D volume-camera stand-ins (PackageMeasure.c, dimensionSDK.c).
   Stands in for the camera's view: one package lying centred under the camera, read at every
   call from the text file named by VOLUME_SCENE: "length width height angle" (mm, mm, mm, deg).
   No file, or a zero size, is an empty scene. Before turning, length runs along image x.
   The image spans SCENE_VIEW_MM of floor across its width; the floor is SCENE_FLOOR_MM away. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <math.h>

#define SCENE_VIEW_MM 1600.0
#define SCENE_FLOOR_MM 2000

typedef struct { double l, w, h, a; } scene_t;

/* returns 1 when a package is in view */
static int scene_read(scene_t *s)
{
    const char *p = getenv("VOLUME_SCENE");
    FILE *f = p ? fopen(p, "r") : NULL;
    memset(s, 0, sizeof *s);
    if (f) {
        if (fscanf(f, "%lf %lf %lf %lf", &s->l, &s->w, &s->h, &s->a) < 3) s->l = 0;
        fclose(f);
    }
    if (!(s->l > 0 && s->w > 0 && s->h > 0)) memset(s, 0, sizeof *s);
    return s->l > 0;
}

/* corners x0,y0..x3,y3 in an iw x ih image: top-left, top-right, bottom-right, bottom-left
   before turning by the angle about the image centre */
static void scene_corners(const scene_t *s, int iw, int ih, double pt[8])
{
    static const int sx[4] = { -1, 1, 1, -1 }, sy[4] = { -1, -1, 1, 1 };
    double k = iw / SCENE_VIEW_MM, r = s->a * M_PI / 180, c = cos(r), sn = sin(r);
    for (int i = 0; i < 4; i++) {
        double dx = sx[i] * s->l * k / 2, dy = sy[i] * s->w * k / 2;
        pt[2 * i] = iw / 2.0 + dx * c - dy * sn;
        pt[2 * i + 1] = ih / 2.0 + dx * sn + dy * c;
    }
}

/* depth != 0: 16-bit distances in mm; else 3-byte pixels, the box lighter on a darker floor */
static void scene_draw(const scene_t *s, int iw, int ih, void *buf, int depth)
{
    double k = iw / SCENE_VIEW_MM, r = s->a * M_PI / 180, c = cos(r), sn = sin(r);
    double hl = s->l * k / 2, hw = s->w * k / 2;
    int top = SCENE_FLOOR_MM - (int)s->h;
    uint16_t *d = buf;
    uint8_t *p = buf;
    if (top < 1) top = 1;
    for (int y = 0; y < ih; y++)
        for (int x = 0; x < iw; x++) {
            double dx = x + 0.5 - iw / 2.0, dy = y + 0.5 - ih / 2.0;
            double u = dx * c + dy * sn, v = -dx * sn + dy * c;   /* turn back by the angle */
            int in = s->l > 0 && fabs(u) <= hl && fabs(v) <= hw;
            if (depth) *d++ = in ? top : SCENE_FLOOR_MM;
            else { p[0] = in ? 170 : 50; p[1] = in ? 195 : 55; p[2] = in ? 215 : 60; p += 3; }
        }
}
