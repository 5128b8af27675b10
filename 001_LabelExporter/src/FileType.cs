/*
 * Assigns fixed integer codes, zero through six, to seven file kinds.
 */
namespace LabelExporter
{
    public enum FileType
    {
        TBG = 0,
        PRV = 1,
        THM = 2,
        DBS = 3,
        IDX = 4,
        BAS = 5,
        AEX = 6,
    }
}
