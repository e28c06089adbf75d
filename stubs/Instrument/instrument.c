/*
 * Stand-in for the analyzer: a plain stand-in for the device behind the native USB and Bluetooth
 * serial libraries that Discovery's NativeMethods and NativeBluetoothMethods import. It is not the
 * vendor's driver. It answers each request frame [type, flags, body] with
 * [type, flags | IsResponse, payload]:
 * - a request with the IsSetterCommand flag stores its body for its type and is answered
 *   Accepted with no payload, unless a reply is given for its type and exact body (a folder
 *   created answers its id);
 * - any other request gets what is stored for its type and request body, else for its type
 *   alone, or NotSupported when nothing is.
 * The store starts, at each Init, from the file that INSTRUMENT_IMAGE names, one entry a line:
 *   <command type> <request body in hex, or -> <reply payload in hex, or -> [more payloads...]
 * The payloads of an entry are given in turn, the last one repeating. '#' starts a comment.
 * Replies queue up as a byte stream: a read takes what fits in its buffer and leaves the rest.
 * Without that file the instrument is absent: Init fails and nothing is answered.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>

#define FLAG_NOT_SUPPORTED 0x01
#define FLAG_IS_RESPONSE 0x10
#define FLAG_IS_SETTER 0x20

typedef struct
{
    unsigned char *data;
    size_t length;
} bytes_t;

typedef struct
{
    int type;
    int has_body;
    bytes_t body;
    bytes_t *replies;
    size_t reply_count;
    size_t next_reply;
} entry_t;

static entry_t *entries;
static size_t entry_count;
static unsigned char *pending;
static size_t pending_length;
static int initialized;
static int opened;

static void clear_store(void)
{
    for (size_t i = 0; i < entry_count; i++)
    {
        free(entries[i].body.data);
        for (size_t r = 0; r < entries[i].reply_count; r++)
            free(entries[i].replies[r].data);
        free(entries[i].replies);
    }
    free(entries);
    entries = NULL;
    entry_count = 0;
    free(pending);
    pending = NULL;
    pending_length = 0;
}

static int parse_hex(const char *text, bytes_t *out)
{
    size_t length = strlen(text);
    out->data = NULL;
    out->length = 0;
    if (strcmp(text, "-") == 0)
        return 1;
    if (length % 2 != 0)
        return 0;
    out->data = malloc(length / 2 + 1);
    for (size_t i = 0; i < length; i += 2)
    {
        unsigned int value;
        if (!isxdigit((unsigned char)text[i]) || !isxdigit((unsigned char)text[i + 1]) ||
            sscanf(text + i, "%2x", &value) != 1)
            return 0;
        out->data[out->length++] = (unsigned char)value;
    }
    return 1;
}

static entry_t *find_entry(int type, int has_body, const unsigned char *body, size_t length)
{
    for (size_t i = 0; i < entry_count; i++)
    {
        entry_t *e = &entries[i];
        if (e->type == type && e->has_body == has_body &&
            (!has_body || (e->body.length == length && memcmp(e->body.data, body, length) == 0)))
            return e;
    }
    return NULL;
}

static entry_t *add_entry(int type)
{
    entries = realloc(entries, (entry_count + 1) * sizeof(entry_t));
    entry_t *e = &entries[entry_count++];
    memset(e, 0, sizeof(*e));
    e->type = type;
    return e;
}

static void add_reply(entry_t *e, bytes_t reply)
{
    e->replies = realloc(e->replies, (e->reply_count + 1) * sizeof(bytes_t));
    e->replies[e->reply_count++] = reply;
}

static int load_image(void)
{
    const char *path = getenv("INSTRUMENT_IMAGE");
    FILE *file = path ? fopen(path, "r") : NULL;
    char line[65536];
    if (!file)
        return 0;
    while (fgets(line, sizeof(line), file))
    {
        char *hash = strchr(line, '#');
        if (hash)
            *hash = '\0';
        char *token = strtok(line, " \t\r\n");
        if (!token)
            continue;
        entry_t *e = add_entry((int)strtol(token, NULL, 0));
        token = strtok(NULL, " \t\r\n");
        if (token && strcmp(token, "-") != 0)
        {
            e->has_body = 1;
            parse_hex(token, &e->body);
        }
        while ((token = strtok(NULL, " \t\r\n")) != NULL)
        {
            bytes_t reply;
            if (parse_hex(token, &reply))
                add_reply(e, reply);
            else
                free(reply.data);
        }
    }
    fclose(file);
    return 1;
}

static void queue_reply(unsigned char type, unsigned char flags, const unsigned char *payload, size_t length)
{
    pending = realloc(pending, pending_length + 2 + length);
    pending[pending_length++] = type;
    pending[pending_length++] = flags;
    if (length)
        memcpy(pending + pending_length, payload, length);
    pending_length += length;
}

static void answer(const unsigned char *frame, size_t length)
{
    unsigned char type = frame[0];
    unsigned char flags = length > 1 ? frame[1] : 0;
    const unsigned char *body = frame + (length > 2 ? 2 : length);
    size_t body_length = length > 2 ? length - 2 : 0;

    entry_t *e = find_entry(type, 1, body, body_length);
    if ((flags & FLAG_IS_SETTER) && !(e && e->reply_count))
    {
        e = find_entry(type, 0, NULL, 0);
        bytes_t stored = { malloc(body_length + 1), body_length };
        if (!e)
            e = add_entry(type);
        for (size_t r = 0; r < e->reply_count; r++)
            free(e->replies[r].data);
        e->reply_count = 0;
        e->next_reply = 0;
        memcpy(stored.data, body, body_length);
        add_reply(e, stored);
        queue_reply(type, (unsigned char)((flags & 0xF0) | FLAG_IS_RESPONSE), NULL, 0);
        return;
    }

    if (!e || e->reply_count == 0)
        e = find_entry(type, 0, NULL, 0);
    if (!e || e->reply_count == 0)
    {
        queue_reply(type, (unsigned char)((flags & 0xF0) | FLAG_IS_RESPONSE | FLAG_NOT_SUPPORTED), NULL, 0);
        return;
    }
    bytes_t *reply = &e->replies[e->next_reply];
    if (e->next_reply + 1 < e->reply_count)
        e->next_reply++;
    queue_reply(type, (unsigned char)((flags & 0xF0) | FLAG_IS_RESPONSE), reply->data, reply->length);
}

static int write_frame(const unsigned char *buffer, uint32_t size, uint32_t *written)
{
    *written = 0;
    if (!opened || size == 0)
        return 0;
    answer(buffer, size);
    *written = size;
    return 1;
}

static int read_reply(unsigned char *buffer, uint32_t size, uint32_t *read)
{
    size_t count = pending_length < size ? pending_length : size;
    *read = 0;
    if (!opened)
        return 0;
    memcpy(buffer, pending, count);
    memmove(pending, pending + count, pending_length - count);
    pending_length -= count;
    *read = (uint32_t)count;
    return 1;
}

static int start(void)
{
    clear_store();
    initialized = load_image();
    return initialized;
}

/* The USB library: Init opens the link. */
int InitUSBNew(void)
{
    opened = start();
    return opened;
}

int WriteUSBNew(unsigned char *buffer, uint32_t size, uint32_t *written)
{
    return write_frame(buffer, size, written);
}

int ReadUSBNew(unsigned char *buffer, uint32_t size, uint32_t *read)
{
    return read_reply(buffer, size, read);
}

/* The Bluetooth serial library: Init takes the port, Open opens it. */
int Init(uint32_t port)
{
    (void)port;
    opened = 0;
    return start();
}

int Open(void)
{
    opened = initialized;
    return opened;
}

int IsOpen(void)
{
    return opened;
}

int Close(void)
{
    int was_open = opened;
    opened = 0;
    return was_open;
}

int Write(unsigned char *buffer, uint32_t size, uint32_t *written)
{
    return write_frame(buffer, size, written);
}

int Read(unsigned char *buffer, uint32_t size, uint32_t *read)
{
    return read_reply(buffer, size, read);
}
