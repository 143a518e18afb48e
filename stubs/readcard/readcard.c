/*
 * Stand-in for the card reader's readcard.dll, built as libreadcard.so beside DordaVik.dll so that
 * Mono finds it for DllImport("readcard.dll"). There is no device: the "inserted" card is read from
 * a text file of key=value lines, named by the environment variable READCARD_FILE (default
 * card.txt in the working directory):
 *   voucher=<electronic voucher code>
 *   sscard=<social-security card string: card_no|card_sn|id_no|name|insuplc_admdvs|issue_date>
 *   idcard=<ID number>
 *   idname=<name on the ID card>
 * A key that is missing means that kind of card is not inserted.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

/* Copies the value of key from the card file into out (at most 1023 bytes); 0 when found. */
static int card_value(const char *key, char *out)
{
    const char *path = getenv("READCARD_FILE");
    char line[2048];
    size_t len = strlen(key);
    FILE *f = fopen(path && *path ? path : "card.txt", "r");
    int found = -1;

    if (!f)
        return -1;
    while (found != 0 && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = '\0';
        if (strncmp(line, key, len) == 0 && line[len] == '=') {
            strncpy(out, line + len + 1, 1023);
            out[1023] = '\0';
            found = 0;
        }
    }
    fclose(f);
    return found;
}

static int fail(char *perrinfo, const char *msg)
{
    strcpy(perrinfo, msg);
    return -1;
}

/* Electronic voucher: answers the voucher code of the inserted voucher. */
intptr_t Certificate(char *pname, char *paae011, char *porgId, char *paab034, char *pRetstr, char *perrinfo)
{
    if (card_value("voucher", pRetstr) != 0)
        return fail(perrinfo, "未读取到医保电子凭证");
    return 0;
}

/* Social-security card: answers the card string. */
int ReadSSECard_s(char *pRetstr, char *perrinfo)
{
    if (card_value("sscard", pRetstr) != 0)
        return fail(perrinfo, "未插入社保卡");
    return 0;
}

/* Settlement-time card check with the fee text pxfmx: answers the card string again. */
int ReadydSSECard(char *pxfmx, char *paab034, char *pbaa001, char *pRetstr, char *perrinfo)
{
    if (card_value("sscard", pRetstr) != 0)
        return fail(perrinfo, "未插入社保卡");
    return 0;
}

/* ID card check: the inserted ID card must carry the number and name asked for. */
int readIDcard(char *pidcard, char *pName, char *pRetstr, char *perrinfo)
{
    char no[1024], name[1024];

    if (card_value("idcard", no) != 0 || card_value("idname", name) != 0)
        return fail(perrinfo, "未放置身份证");
    if (strcmp(no, pidcard) != 0 || strcmp(name, pName) != 0)
        return fail(perrinfo, "身份证与患者信息不符");
    strcpy(pRetstr, no);
    return 0;
}
