/* A stand-in for the native CoreFoundation library, which these machines lack: only the functions
 * that the static class CoreFoundation (src/CoreFoundation.cs) declares, with its C types (CFIndex a
 * 32-bit int, Boolean one byte), and CFArrayGetValueAtIndex, which the tests declare to read items
 * back. The wrappers release only the date formatters that they make, so no other object is ever
 * freed.
 * src/CoreFoundation.csproj builds it into libCoreFoundation.so. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int CFIndex;
typedef unsigned char Boolean;
typedef struct { CFIndex location; CFIndex length; } CFRange;

/* The kinds, as in the CFTypeID enum; the formatter's is one that no wrapper asks for. */
enum { kString = 7, kArray = 18, kData = 19, kNumber = 22, kDate = 256, kDateFormatter = 257 };

/* Every object starts with its kind. */
typedef struct { int type; } CFObject;
typedef struct { int type; char *text; } CFString;
typedef struct { int type; CFIndex length; unsigned char bytes[]; } CFData;
typedef struct { int type; double at; } CFDate;
typedef struct { int type; const CFString *format; } CFDateFormatter;
typedef struct { int type; int numberType; long long i; double d; } CFNumber;
typedef struct { int type; CFIndex count; const void **items; } CFArray;

static void *create (int type, size_t size)
{
	CFObject *object = calloc (1, size);
	object->type = type;
	return object;
}

static int compare (double a, double b)
{
	return a < b ? -1 : a > b;
}

int CFGetTypeID (const CFObject *cf)
{
	return cf->type;
}

/* Frees the object at once, as nothing else holds it: a formatter owns nothing beside itself. */
void CFRelease (CFObject *cf)
{
	free (cf);
}

/* Strings keep their text as UTF-8, the encoding that the wrappers pass. */
static CFString *string_with_text (char *text)
{
	CFString *string = create (kString, sizeof (CFString));
	string->text = text;
	return string;
}

CFString *CFStringCreateWithCString (const void *alloc, const char *cStr, unsigned encoding)
{
	return string_with_text (strdup (cStr));
}

/* The length in UTF-16 units: one for each byte that starts a character, two for a four-byte one. */
CFIndex CFStringGetLength (const CFString *string)
{
	CFIndex length = 0;
	for (const unsigned char *c = (const unsigned char *) string->text; *c; c++)
		if ((*c & 0xC0) != 0x80)
			length += *c >= 0xF0 ? 2 : 1;
	return length;
}

Boolean CFStringGetCString (const CFString *string, char *buffer, CFIndex bufferSize, unsigned encoding)
{
	size_t size = strlen (string->text) + 1;
	if (size > (size_t) bufferSize)
		return 0;
	memcpy (buffer, string->text, size);
	return 1;
}

CFData *CFDataCreate (const void *alloc, const unsigned char *bytes, CFIndex length)
{
	CFData *data = create (kData, sizeof (CFData) + length);
	data->length = length;
	memcpy (data->bytes, bytes, length);
	return data;
}

CFIndex CFDataGetLength (const CFData *data)
{
	return data->length;
}

const unsigned char *CFDataGetBytePtr (const CFData *data)
{
	return data->bytes;
}

/* at: seconds since 2001-01-01 00:00 UTC */
CFDate *CFDateCreate (const void *alloc, double at)
{
	CFDate *date = create (kDate, sizeof (CFDate));
	date->at = at;
	return date;
}

int CFDateCompare (const CFDate *date, const CFDate *otherDate, void *context)
{
	return compare (date->at, otherDate->at);
}

CFDateFormatter *CFDateFormatterCreate (const void *alloc, const void *locale, int dateStyle, int timeStyle)
{
	return create (kDateFormatter, sizeof (CFDateFormatter));
}

void CFDateFormatterSetFormat (CFDateFormatter *formatter, const CFString *format)
{
	formatter->format = format;
}

/* Writes the date in local time: each run of y, M, d, H, m or s is that field padded with zeros to
 * the run's length; every other character is copied as it is. */
CFString *CFDateFormatterCreateStringWithDate (const void *alloc, const CFDateFormatter *formatter, const CFDate *date)
{
	static const char fields[] = "yMdHms";
	time_t seconds = (time_t) floor (date->at) + 978307200; /* 1970-01-01 to 2001-01-01 */
	struct tm local;
	localtime_r (&seconds, &local);
	int values[] = { local.tm_year + 1900, local.tm_mon + 1, local.tm_mday, local.tm_hour, local.tm_min, local.tm_sec };
	char *text;
	size_t size;
	FILE *out = open_memstream (&text, &size);
	for (const char *c = formatter->format ? formatter->format->text : ""; *c; ) {
		int run = 1;
		while (c[run] == *c)
			run++;
		const char *field = strchr (fields, *c);
		if (field)
			fprintf (out, "%0*d", run, values[field - fields]);
		else
			fwrite (c, 1, run, out);
		c += run;
	}
	fclose (out);
	return string_with_text (text);
}

/* The C type that a CFNumberType stands for: f float, d double, c char, s short, q long long,
 * i int (SInt32, Int, and CFIndex, which is a 32-bit int here). */
static char ctype (int numberType)
{
	switch (numberType) {
	case 5: case 12: return 'f';
	case 6: case 13: return 'd';
	case 1: case 7: return 'c';
	case 2: case 8: return 's';
	case 4: case 10: case 11: return 'q';
	default: return 'i';
	}
}

/* A number keeps its value both as an integer and as a double. */
static void number_read (CFNumber *number, int numberType, const void *valuePtr)
{
	switch (ctype (numberType)) {
	case 'f': number->d = *(const float *) valuePtr; number->i = (long long) number->d; return;
	case 'd': number->d = *(const double *) valuePtr; number->i = (long long) number->d; return;
	case 'c': number->i = *(const signed char *) valuePtr; break;
	case 's': number->i = *(const short *) valuePtr; break;
	case 'q': number->i = *(const long long *) valuePtr; break;
	default: number->i = *(const int *) valuePtr;
	}
	number->d = (double) number->i;
}

CFNumber *CFNumberCreate (const void *alloc, int theType, const void *valuePtr)
{
	CFNumber *number = create (kNumber, sizeof (CFNumber));
	number->numberType = theType;
	number_read (number, theType, valuePtr);
	return number;
}

int CFNumberGetType (const CFNumber *number)
{
	return number->numberType;
}

Boolean CFNumberIsFloatType (const CFNumber *number)
{
	char c = ctype (number->numberType);
	return c == 'f' || c == 'd';
}

/* Writes the value converted to theType; true when the conversion lost nothing. */
Boolean CFNumberGetValue (const CFNumber *number, int theType, void *valuePtr)
{
	switch (ctype (theType)) {
	case 'f': *(float *) valuePtr = (float) number->d; break;
	case 'd': *(double *) valuePtr = number->d; break;
	case 'c': *(signed char *) valuePtr = (signed char) number->i; break;
	case 's': *(short *) valuePtr = (short) number->i; break;
	case 'q': *(long long *) valuePtr = number->i; break;
	default: *(int *) valuePtr = (int) number->i;
	}
	CFNumber written;
	number_read (&written, theType, valuePtr);
	return written.i == number->i && written.d == number->d;
}

/* Integers are compared as integers; as soon as one side is a float type, as doubles. */
int CFNumberCompare (const CFNumber *number, const CFNumber *otherNumber, void *context)
{
	if (CFNumberIsFloatType (number) || CFNumberIsFloatType (otherNumber))
		return compare (number->d, otherNumber->d);
	return number->i < otherNumber->i ? -1 : number->i > otherNumber->i;
}

/* Arrays keep the handles as given: the callbacks, which the wrappers pass as null, are not used,
 * and the capacity is only a hint. */
CFArray *CFArrayCreateMutable (const void *alloc, CFIndex capacity, const void *callBacks)
{
	return create (kArray, sizeof (CFArray));
}

CFIndex CFArrayGetCount (const CFArray *theArray)
{
	return theArray->count;
}

const void *CFArrayGetValueAtIndex (const CFArray *theArray, CFIndex idx)
{
	return theArray->items[idx];
}

/* The items in range give way to the first newCount of newValues. The result is built in a new
 * buffer, so newValues may point into the array itself. */
void CFArrayReplaceValues (CFArray *theArray, CFRange range, const void **newValues, CFIndex newCount)
{
	CFIndex end = range.location + range.length;
	CFIndex count = theArray->count - range.length + newCount;
	const void **items = malloc ((count + 1) * sizeof (void *));
	memcpy (items, theArray->items, range.location * sizeof (void *));
	memcpy (items + range.location, newValues, newCount * sizeof (void *));
	memcpy (items + range.location + newCount, theArray->items + end, (theArray->count - end) * sizeof (void *));
	free (theArray->items);
	theArray->items = items;
	theArray->count = count;
}

void CFArrayAppendValue (CFArray *theArray, const void *value)
{
	CFArrayReplaceValues (theArray, (CFRange) { theArray->count, 0 }, &value, 1);
}

void CFArrayAppendArray (CFArray *theArray, const CFArray *otherArray, CFRange otherRange)
{
	CFArrayReplaceValues (theArray, (CFRange) { theArray->count, 0 }, otherArray->items + otherRange.location, otherRange.length);
}

void CFArrayInsertValueAtIndex (CFArray *theArray, CFIndex idx, const void *value)
{
	CFArrayReplaceValues (theArray, (CFRange) { idx, 0 }, &value, 1);
}

void CFArraySetValueAtIndex (CFArray *theArray, CFIndex idx, const void *value)
{
	theArray->items[idx] = value;
}

void CFArrayRemoveValueAtIndex (CFArray *theArray, CFIndex idx)
{
	CFArrayReplaceValues (theArray, (CFRange) { idx, 1 }, NULL, 0);
}

void CFArrayRemoveAllValues (CFArray *theArray)
{
	theArray->count = 0;
}

void CFArrayExchangeValuesAtIndices (CFArray *theArray, CFIndex idx1, CFIndex idx2)
{
	const void *value = theArray->items[idx1];
	theArray->items[idx1] = theArray->items[idx2];
	theArray->items[idx2] = value;
}

CFArray *CFArrayCreateMutableCopy (const void *alloc, CFIndex capacity, const CFArray *theArray)
{
	CFArray *copy = CFArrayCreateMutable (alloc, capacity, NULL);
	CFArrayReplaceValues (copy, (CFRange) { 0, 0 }, theArray->items, theArray->count);
	return copy;
}
