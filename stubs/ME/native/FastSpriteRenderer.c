/* Stand-in for the native plugin of the ME fast sprite renderer (the FastSpriteRenderer library that
   src/ME/FastSpriteRenderer.cs calls): written from the game's calls; not the plugin's code.
   Nothing is drawn here: every call is accepted and does nothing; initialization answers success and
   there is no render event function. */
#include <stdint.h>

int32_t FSRInitialize(uint32_t capacity, int32_t mode) { (void)capacity; (void)mode; return 1; }
void FSRFree(void) { }
void FSRPrepare(const float *sprites, uint32_t count, uint8_t doSort) { (void)sprites; (void)count; (void)doSort; }
void FSRFinish(void) { }
void FSRUpdate(uint16_t layer) { (void)layer; }
void FSRSetTexture(void *texture) { (void)texture; }
void FSRToggleBlending(uint8_t doBlending) { (void)doBlending; }
void FSRSetMatrices(const float *worldMatrix, const float *projectionMatrix) { (void)worldMatrix; (void)projectionMatrix; }
void *GetRenderEventFunc(void) { return 0; }
