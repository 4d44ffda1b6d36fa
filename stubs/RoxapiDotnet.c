/* A plain stand-in for RoxapiDotnet.dll, the native rox API of a host modelling program that this
 * machine doesn't have. It exports the entry points that rox.dotnet's DllImports name, and nothing
 * else, and keeps in memory what the wrapper passes in. Each wrapper block holds a handle to a
 * counted object, so a handle handed out stays valid whichever is released first.
 * GNU ld refuses '@' in symbol names: '$' stands for it below, and msvc_names.py turns it back. */
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT(ret, fn, name, ...) ret fn(__VA_ARGS__) __asm__("\"" name "\""); ret fn(__VA_ARGS__)
#define OF(type, block) (*(type **)(block))

enum { CONTINUOUS, DISCRETE }; /* the numbering of Property.TypeValue */

typedef struct Obj { int refs; void (*drop)(struct Obj *); } Obj;
typedef struct { void *data; int n; } Arr;

typedef struct { Obj o; Obj *grid_models; bool saved, open; } Project;
typedef struct Grid3D { Obj o; int realisation; double orig[3], incs[3], rotation; int dims[3]; void **indexer; struct Grid3D *next; } Grid3D;
typedef struct { Obj o; int dims[3]; } Grid3DIndexer;
typedef struct { Obj o; int type, realisation; char *name; Arr cells, ints, floats, facies, names; } Property;
typedef struct { Obj o; Property **items; int n; } Properties;
typedef struct { Obj o; Properties *properties; Grid3D *grids; } GridModel;
typedef struct Wells { int realisation; Arr cells, indices, names; struct Wells *next; } Wells;
typedef struct { Obj o; Properties *properties; Wells *wells; } BlockedWells;

static bool initialised;

static void *make(size_t size, void (*drop)(Obj *))
{
    Obj *o = calloc(1, size);
    o->refs = 1;
    o->drop = drop;
    return o;
}

static void *hold(void *o) { ((Obj *)o)->refs++; return o; }

static void release(void *p)
{
    Obj *o = p;
    if (--o->refs > 0)
        return;
    if (o->drop)
        o->drop(o);
    free(o);
}

static void **put(void **block, void *o) { *block = o; return block; }

static Arr copy(const void *src, int n, size_t size)
{
    Arr a = { malloc(n * size), n };
    if (n)
        memcpy(a.data, src, n * size);
    return a;
}

static Arr copy_names(char *const *src, int n)
{
    Arr a = copy(src, n, sizeof *src);
    for (int i = 0; i < n; i++)
        ((char **)a.data)[i] = strdup(src[i]);
    return a;
}

static void free_names(Arr a)
{
    for (int i = 0; i < a.n; i++)
        free(((char **)a.data)[i]);
    free(a.data);
}

static void drop_project(Obj *o) { release(((Project *)o)->grid_models); }

static void drop_grid(Obj *o)
{
    void **indexer = ((Grid3D *)o)->indexer;
    if (indexer) {
        release(*indexer);
        free(indexer);
    }
}

static void drop_property(Obj *o)
{
    Property *p = (Property *)o;
    free(p->name);
    free(p->cells.data);
    free(p->ints.data);
    free(p->floats.data);
    free(p->facies.data);
    free_names(p->names);
}

static void drop_properties(Obj *o)
{
    Properties *ps = (Properties *)o;
    for (int i = 0; i < ps->n; i++)
        release(ps->items[i]);
    free(ps->items);
}

static void drop_grid_model(Obj *o)
{
    GridModel *m = (GridModel *)o;
    release(m->properties);
    for (Grid3D *g = m->grids, *next; g; g = next) {
        next = g->next;
        release(g);
    }
}

static void clear_wells(Wells *w)
{
    free(w->cells.data);
    free(w->indices.data);
    free_names(w->names);
}

static void drop_blocked_wells(Obj *o)
{
    BlockedWells *b = (BlockedWells *)o;
    release(b->properties);
    for (Wells *w = b->wells, *next; w; w = next) {
        next = w->next;
        clear_wells(w);
        free(w);
    }
}

EXPORT(void, initialize, "?Initialize$rox$$YAXXZ", void) { initialised = true; }
EXPORT(void, deinitialize, "?DeInitialize$rox$$YAXXZ", void) { initialised = false; }

EXPORT(void **, project_ctor, "??0Project$rox$$QEAA$XZ", void **self)
{
    Project *p = make(sizeof(Project), drop_project);
    p->grid_models = make(sizeof(Obj), NULL);
    p->open = true;
    return put(self, p);
}
EXPORT(void, project_dtor, "??1Project$rox$$QEAA$XZ", void **self) { release(*self); }
EXPORT(void, project_save, "?save$Project$rox$$QEAAXXZ", void **self) { OF(Project, self)->saved = true; }
EXPORT(void, project_close, "?close$Project$rox$$QEAAX_N$Z", void **self, bool flag) { OF(Project, self)->open = false; }
EXPORT(void **, project_grid_models, "?getGridModels$Project$rox$$QEAA?AVGridModels$2$XZ", void **self, void **result)
{
    return put(result, hold(OF(Project, self)->grid_models));
}

EXPORT(void **, grid_models_ctor, "??0GridModels$rox$$QEAA$XZ", void **self) { return put(self, make(sizeof(Obj), NULL)); }
EXPORT(void, grid_models_dtor, "??1GridModels$rox$$QEAA$XZ", void **self) { release(*self); }

EXPORT(void **, grid_model_ctor, "??0GridModel$rox$$QEAA$XZ", void **self)
{
    GridModel *m = make(sizeof(GridModel), drop_grid_model);
    m->properties = make(sizeof(Properties), drop_properties);
    return put(self, m);
}
EXPORT(void, grid_model_dtor, "??1GridModel$rox$$QEAA$XZ", void **self) { release(*self); }
EXPORT(void **, grid_model_properties, "?GetProperties$GridModel$rox$$QEAA?AVProperties$2$XZ", void **self, void **result)
{
    return put(result, hold(OF(GridModel, self)->properties));
}

static Grid3D *grid_of(GridModel *m, int realisation)
{
    Grid3D *g = m->grids;
    while (g && g->realisation != realisation)
        g = g->next;
    return g;
}

EXPORT(void **, grid_model_grid, "?getGrid$GridModel$rox$$QEAA?AVGrid3D$2$H$Z", void **self, void **result, int realisation)
{
    Grid3D *g = grid_of(OF(GridModel, self), realisation);
    return put(result, g ? hold(g) : make(sizeof(Grid3D), drop_grid));
}
EXPORT(void **, grid_model_create_ortho_grid, "?createOrthoGrid$GridModel$rox$$QEAA?AVGrid3D$2$AEBVDouble3$2$0AEBVInt3$2$NH$Z",
       void **self, void **result, const double *orig, const double *incs, const int *dims, double rotation, int realisation)
{
    GridModel *m = OF(GridModel, self);
    Grid3D *g = grid_of(m, realisation);
    if (!g) {
        g = make(sizeof(Grid3D), drop_grid);
        g->realisation = realisation;
        g->next = m->grids;
        m->grids = g;
    }
    memcpy(g->orig, orig, sizeof g->orig);
    memcpy(g->incs, incs, sizeof g->incs);
    memcpy(g->dims, dims, sizeof g->dims);
    g->rotation = rotation;
    return put(result, hold(g));
}

EXPORT(void **, grid_ctor, "??0Grid3D$rox$$QEAA$XZ", void **self) { return put(self, make(sizeof(Grid3D), drop_grid)); }
EXPORT(void, grid_dtor, "??1Grid3D$rox$$QEAA$XZ", void **self) { release(*self); }
/* The indexer is the grid's own: the same block comes back on every call, and the grid frees it. */
EXPORT(void **, grid_geo_indexer, "?geo_indexer_ptr$Grid3D$rox$$QEAAPEAVGrid3DIndexer$2$XZ", void **self)
{
    Grid3D *g = OF(Grid3D, self);
    if (!g->indexer)
        g->indexer = put(malloc(sizeof(void *)), make(sizeof(Grid3DIndexer), NULL));
    memcpy(OF(Grid3DIndexer, g->indexer)->dims, g->dims, sizeof g->dims);
    return g->indexer;
}

EXPORT(void **, indexer_ctor, "??0Grid3DIndexer$rox$$QEAA$XZ", void **self) { return put(self, make(sizeof(Grid3DIndexer), NULL)); }
EXPORT(void, indexer_dtor, "??1Grid3DIndexer$rox$$QEAA$XZ", void **self) { release(*self); }

EXPORT(void **, blocked_wells_ctor, "??0BlockedWells$rox$$QEAA$XZ", void **self)
{
    BlockedWells *b = make(sizeof(BlockedWells), drop_blocked_wells);
    b->properties = make(sizeof(Properties), drop_properties);
    return put(self, b);
}
EXPORT(void, blocked_wells_dtor, "??1BlockedWells$rox$$QEAA$XZ", void **self) { release(*self); }
EXPORT(void **, blocked_wells_properties, "?GetProperties$BlockedWells$rox$$QEAA?AVProperties$2$XZ", void **self, void **result)
{
    return put(result, hold(OF(BlockedWells, self)->properties));
}

static Wells *wells_of(BlockedWells *b, int realisation)
{
    Wells *w = b->wells;
    while (w && w->realisation != realisation)
        w = w->next;
    return w;
}

EXPORT(void, blocked_wells_initialize, "?initialize$BlockedWells$rox$$QEAAXPEB_KH0HPEAPEBDHH$Z", void **self,
       const uint64_t *cells, int ncells, const uint64_t *indices, int nindices, char *const *names, int nnames, int realisation)
{
    BlockedWells *b = OF(BlockedWells, self);
    Wells *w = wells_of(b, realisation);
    if (w)
        clear_wells(w);
    else {
        w = calloc(1, sizeof *w);
        w->realisation = realisation;
        w->next = b->wells;
        b->wells = w;
    }
    w->cells = copy(cells, ncells, sizeof *cells);
    w->indices = copy(indices, nindices, sizeof *indices);
    w->names = copy_names(names, nnames);
}
EXPORT(void, blocked_wells_initialize_cells, "?initialize$BlockedWells$rox$$QEAAXPEB_KHH$Z", void **self, const uint64_t *cells, int ncells, int realisation)
{
    blocked_wells_initialize(self, cells, ncells, NULL, 0, NULL, 0, realisation);
}
EXPORT(const uint64_t *, blocked_wells_cell_numbers, "?getCellNumbers$BlockedWells$rox$$QEAAPEB_KHPEAH$Z", void **self, int realisation, int *count)
{
    Wells *w = wells_of(OF(BlockedWells, self), realisation);
    *count = w ? w->cells.n : 0;
    return w ? w->cells.data : NULL;
}

static Property *add_log(void **self, const uint64_t *cells, int ncells, const char *name, int type, int realisation)
{
    Properties *ps = OF(BlockedWells, self)->properties;
    Property *p = make(sizeof(Property), drop_property);
    p->type = type;
    p->realisation = realisation;
    p->name = strdup(name);
    p->cells = copy(cells, ncells, sizeof *cells);
    ps->items = realloc(ps->items, (ps->n + 1) * sizeof *ps->items);
    ps->items[ps->n++] = p;
    return p;
}

EXPORT(void, blocked_wells_add_discrete_log, "?addLogProperty$BlockedWells$rox$$QEAAXPEB_KHPEBDPEBHH2PEAPEBDHH$Z", void **self,
       const uint64_t *cells, int ncells, const char *name, const int *ia, int nia, const int *codes, char *const *names, int ncodes, int realisation)
{
    Property *p = add_log(self, cells, ncells, name, DISCRETE, realisation);
    p->ints = copy(ia, nia, sizeof *ia);
    p->facies = copy(codes, ncodes, sizeof *codes);
    p->names = copy_names(names, ncodes);
}
EXPORT(void, blocked_wells_add_continuous_log, "?addLogProperty$BlockedWells$rox$$QEAAXPEB_KHPEBDPEBNHH$Z", void **self,
       const uint64_t *cells, int ncells, const char *name, const double *fa, int nfa, int realisation)
{
    Property *p = add_log(self, cells, ncells, name, CONTINUOUS, realisation);
    p->floats = (Arr){ malloc(nfa * sizeof(float)), nfa };
    for (int i = 0; i < nfa; i++)
        ((float *)p->floats.data)[i] = (float)fa[i];
}

EXPORT(void **, properties_ctor, "??0Properties$rox$$QEAA$XZ", void **self) { return put(self, make(sizeof(Properties), drop_properties)); }
EXPORT(void, properties_dtor, "??_DProperties$rox$$QEAAXXZ", void **self) { release(*self); }

/* A new property is CONTINUOUS (0) and empty, for realisation 0. */
EXPORT(void **, property_ctor, "??0Property$rox$$QEAA$XZ", void **self) { return put(self, make(sizeof(Property), drop_property)); }
EXPORT(void, property_dtor, "??1Property$rox$$QEAA$XZ", void **self) { release(*self); }
EXPORT(int, property_type, "?type$Property$rox$$QEAA?AW4TypeValue$2$XZ", void **self) { return OF(Property, self)->type; }

static const void *data_of(Property *p, Arr a, int realisation, int *count)
{
    bool mine = p->realisation == realisation;
    *count = mine ? a.n : 0;
    return mine ? a.data : NULL;
}

EXPORT(const int *, property_int_data, "?getIntData$Property$rox$$QEAAPEBHHPEAH$Z", void **self, int realisation, int *count)
{
    return data_of(OF(Property, self), OF(Property, self)->ints, realisation, count);
}
EXPORT(const float *, property_float_data, "?getFloatData$Property$rox$$QEAAPEBMHPEAH$Z", void **self, int realisation, int *count)
{
    return data_of(OF(Property, self), OF(Property, self)->floats, realisation, count);
}
EXPORT(const int *, property_facies_map, "?getFaciesMap$Property$rox$$QEAAPEBHHPEAH$Z", void **self, int realisation, int *count)
{
    return data_of(OF(Property, self), OF(Property, self)->facies, realisation, count);
}

/* The Job owns nothing: a caller may hand in any block as a job, so neither reads nor frees it. */
EXPORT(void, job_dtor, "??1Job$rox$$QEAA$XZ", void *self) { }
EXPORT(bool, job_execute, "?execute$Job$rox$$QEAA_NPEAVRealization$2$$Z", void *self, void *realization) { return self != NULL; }

/* A new, empty realization, as large as the wrapper's blocks. */
void *CreateRealization(void) { return calloc(1, 8); }
