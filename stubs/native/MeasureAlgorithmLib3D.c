/* MeasureAlgorithmLib3D.c - stand-in for the "Core" 3D volume camera's algorithm library
   (MeasureAlgorithmLib3D.dll). Only its authorization check is provided: no authorized Core
   device exists here, so IdentityCheckAPI always refuses and the program stops at
   AUTHORIZATION_FAILED without reaching the rest of that SDK. */
#include <stdbool.h>

bool IdentityCheckAPI(void) { return false; }
