/* スタブ：ランチャの DLL「EswL」の代わり。ランチャはここに無いので、
   EswL.cs の説明どおり、単体で起動された場合と同じく、どの値も空文字を返す。 */

static int empty(char *buffer, unsigned int size)
{
    if (buffer != 0 && size > 0)
        buffer[0] = '\0';
    return 0;
}

int GetPassV(char *Pass, unsigned int nSize) { return empty(Pass, nSize); }
int GetDbNameV(char *DbName, unsigned int nSize) { return empty(DbName, nSize); }
int GetCallPassV(char *CallPass, unsigned int nSize) { return empty(CallPass, nSize); }
