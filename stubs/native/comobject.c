/* Stand-in for the object identity that Windows' COM runtime gives the filter a device moniker
 * binds (as libcomobject.so). ComObject_Wrap puts a native object around an inner IUnknown (the
 * managed filter's CCW): QueryInterface for IUnknown answers the outer object itself, every other
 * IID goes to the inner object; AddRef/Release count, and the last Release releases the inner
 * object. Mono's Marshal.GetObjectForIUnknown on it gives a COM object (an RCW), so
 * Marshal.ReleaseComObject works on it as on Windows. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct Unknown Unknown;
typedef struct {
    int32_t (*QueryInterface)(Unknown *self, const GUID *iid, void **out);
    uint32_t (*AddRef)(Unknown *self);
    uint32_t (*Release)(Unknown *self);
} UnknownVtbl;
struct Unknown { const UnknownVtbl *vtbl; };

typedef struct { Unknown base; uint32_t refs; Unknown *inner; } Outer;

static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

static uint32_t add_ref(Unknown *self)
{
    return __atomic_add_fetch(&((Outer *)self)->refs, 1, __ATOMIC_SEQ_CST);
}

static uint32_t release(Unknown *self)
{
    Outer *o = (Outer *)self;
    uint32_t n = __atomic_sub_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
    if (n == 0) {
        o->inner->vtbl->Release(o->inner);
        free(o);
    }
    return n;
}

static int32_t query_interface(Unknown *self, const GUID *iid, void **out)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) == 0) {
        *out = self;
        add_ref(self);
        return 0;
    }
    Unknown *inner = ((Outer *)self)->inner;
    return inner->vtbl->QueryInterface(inner, iid, out);
}

static const UnknownVtbl vtbl = { query_interface, add_ref, release };

/* A new outer object with one reference, holding its own reference on inner. */
Unknown *ComObject_Wrap(Unknown *inner)
{
    Outer *o = malloc(sizeof(Outer));
    o->base.vtbl = &vtbl;
    o->refs = 1;
    o->inner = inner;
    inner->vtbl->AddRef(inner);
    return &o->base;
}
