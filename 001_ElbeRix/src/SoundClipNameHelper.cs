/*
 * Maps integer sound cue numbers to clip file names and playback flags, using two tables built
 * once when the class is first used: one for sound effects and one for background music. Each
 * getter casts the unsigned cue to int, checks the table with ContainsKey and reads one field of
 * the entry. A cue with no entry gets a fallback instead: an empty name, false, type 0 or group
 * -1. GetBgmFullPathName builds on GetBgmFileName to make a folder-qualified path, and sends a few
 * short music cues to the sound-effect folder. No shown method changes either table after it is
 * built.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class with no instance state. Callers pass the same cue numbers that key the two tables
/// below.
/// </summary>
public static class SoundClipNameHelper
{
    /// <summary>
    /// Entry of the sound-effect table. Type and Group have private setters, so only the
    /// constructor sets them. The Dictionary indexer returns a copy of this struct, so assigning a
    /// field through the indexer does not compile. Changing an entry means replacing the whole
    /// value.
    /// </summary>
    public struct SEInfo
    {
        public SEInfo( string name, bool loop, int _type, int _group )
        {
            fileName = name;
            isLoop = loop;
            // Every type-1 entry in the table carries a group from 0 to 49. Every type-2 entry in
            // the table carries group 0.
            Type = _type;
            Group = _group;
        }

        /// <summary>
        /// Bare clip name with no folder or extension. Several keys share one name, for example
        /// keys 0, 12, 16, 36, 38 and 42 all hold "muon".
        /// </summary>
        public string fileName;
        public bool isLoop;
        /// <summary>
        /// Read back only through GetSeType, which returns 0 for an unknown cue. 0 never appears as
        /// a stored type, so it can mark a missing entry.
        /// </summary>
        public int Type { get; private set; }
        /// <summary>
        /// Read back through GetSeGroup, which returns -1 for an unknown cue because 0 is a real
        /// group for many entries.
        /// </summary>
        public int Group { get; private set; }
    }

    /// <summary>
    /// Music counterpart of SEInfo, with only a name and a loop flag. As with SEInfo, a value read
    /// through the indexer is a copy.
    /// </summary>
    public struct BGMInfo
    {
        public BGMInfo( string name, bool loop )
        {
            fileName = name;
            isLoop = loop;
        }

        public string fileName;
        public bool isLoop;
    }


    #region// 音リソースのファイル名

    /// <summary>
    /// Keys run from 0 to 164 with no gaps. A file name's digits do not follow its key, for example
    /// key 23 holds "SE_OLD_26". The collection initializer calls Add for each pair. A repeated key
    /// therefore throws ArgumentException while the type initializes, and any later use of the
    /// class then fails with TypeInitializationException.
    /// </summary>
    private readonly static Dictionary<int, SEInfo> SOUND_SE_CLIP_FILE_NAME = new Dictionary<int,SEInfo> {
        { 0, new SEInfo( "muon", false, 1, 0 ) },

        { 1, new SEInfo( "SE_OLD_00", false, 1, 0 ) },
        { 2, new SEInfo( "SE_OLD_01", false, 1, 0 ) },
        { 3, new SEInfo( "SE_OLD_02", false, 1, 0 ) },
        { 4, new SEInfo( "SE_OLD_03", false, 1, 0 ) },
        { 5, new SEInfo( "SE_OLD_04", false, 1, 0 ) },
        { 6, new SEInfo( "SE_OLD_05", false, 1, 0 ) },
        { 7, new SEInfo( "SE_OLD_06", false, 1, 0 ) },
        { 8, new SEInfo( "SE_OLD_07", false, 1, 0 ) },
        { 9, new SEInfo( "SE_OLD_08", false, 1, 0 ) },
        { 10, new SEInfo( "SE_OLD_09", false, 1, 0 ) },
        { 11, new SEInfo( "SE_OLD_10", false, 1, 0 ) },
        { 12, new SEInfo( "muon", false, 1, 0 ) },

        { 13, new SEInfo( "SE_OLD_12", false, 1, 1 ) },
        { 14, new SEInfo( "SE_OLD_13", false, 1, 2 ) },
        { 15, new SEInfo( "SE_OLD_14", false, 1, 0 ) },
        { 16, new SEInfo( "muon", false, 1, 0 ) },

        { 17, new SEInfo( "SE_OLD_16", false, 1, 0 ) },
        { 18, new SEInfo( "SE_OLD_18", false, 1, 3 ) },
        { 19, new SEInfo( "SE_OLD_19", false, 1, 41 ) },
        { 20, new SEInfo( "SE_OLD_20", false, 1, 0 ) },
        { 21, new SEInfo( "SE_OLD_21", false, 1, 41 ) },
        { 22, new SEInfo( "SE_OLD_22", false, 1, 4 ) },
        { 23, new SEInfo( "SE_OLD_26", false, 1, 41 ) },
        { 24, new SEInfo( "SE_OLD_70", false, 1, 42 ) },
        { 25, new SEInfo( "SE_OLD_46", false, 1, 42 ) },
        { 26, new SEInfo( "SE_OLD_6C", false, 1, 5 ) },
        { 27, new SEInfo( "SE_OLD_72A", true, 2, 0 ) },
        { 28, new SEInfo( "SE_OLD_72B", true, 2, 0 ) },
        { 29, new SEInfo( "SE_OLD_019", false, 1, 42 ) },
        { 30, new SEInfo( "SE_OLD_50", false, 1, 47 ) },

        { 31, new SEInfo( "SE_09", false, 1, 0 ) },
        { 32, new SEInfo( "SE_10", false, 1, 0 ) },
        { 33, new SEInfo( "SE_11", false, 1, 12 ) },
        { 34, new SEInfo( "SE_50", false, 1, 49 ) },
        { 35, new SEInfo( "SE016", false, 2, 0 ) },
        { 36, new SEInfo( "muon", false, 2, 0 ) },
        { 37, new SEInfo( "SE024", false, 2, 0 ) },
        { 38, new SEInfo( "muon", false, 2, 0 ) },
        { 39, new SEInfo( "BGM032", false, 2, 0 ) },
        { 40, new SEInfo( "SE072", true, 2, 0 ) },
        { 41, new SEInfo( "SE04F", false, 2, 0 ) },
        { 42, new SEInfo( "muon", false, 1, 0 ) },

        { 43, new SEInfo( "SE_62", false, 1, 12 ) },
        { 44, new SEInfo( "SE033", false, 2, 0 ) },
        { 45, new SEInfo( "SE_67", false, 1, 12 ) },
        { 46, new SEInfo( "SE031", false, 2, 0 ) },
        { 47, new SEInfo( "SE013", false, 2, 0 ) },
        { 48, new SEInfo( "SE079", true, 2, 0 ) },
        { 49, new SEInfo( "SE014", false, 2, 0 ) },
        { 50, new SEInfo( "SE015", true, 2, 0 ) },
        { 51, new SEInfo( "SE_75", false, 1, 47 ) },
        { 52, new SEInfo( "SE03C", false, 2, 0 ) },
        { 53, new SEInfo( "SE_78", false, 1, 15 ) },
        { 54, new SEInfo( "SE_79", false, 1, 14 ) },
        { 55, new SEInfo( "SE_84", false, 1, 19 ) },
        { 56, new SEInfo( "SE_88", false, 1, 15 ) },
        { 57, new SEInfo( "SE_92", false, 1, 13 ) },
        { 58, new SEInfo( "SE_93", false, 1, 13 ) },
        { 59, new SEInfo( "SE_94", false, 1, 13 ) },
        { 60, new SEInfo( "SE_95", false, 1, 13 ) },
        { 61, new SEInfo( "SE_96", false, 1, 16 ) },
        { 62, new SEInfo( "SE_97", false, 1, 16 ) },
        { 63, new SEInfo( "SE_98", false, 1, 16 ) },
        { 64, new SEInfo( "SE_99", false, 1, 16 ) },
        { 65, new SEInfo( "SE_100", false, 1, 17 ) },
        { 66, new SEInfo( "SE_101", false, 1, 17 ) },
        { 67, new SEInfo( "SE_102", true, 1, 18 ) },
        { 68, new SEInfo( "SE_103", true, 1, 18 ) },
        { 69, new SEInfo( "SE_104", false, 1, 14 ) },
        { 70, new SEInfo( "SE_105", false, 1, 43 ) },
        { 71, new SEInfo( "SE_106", false, 1, 43 ) },
        { 72, new SEInfo( "SE_107", false, 1, 46 ) },
        { 73, new SEInfo( "SE_108", false, 1, 38 ) },
        { 74, new SEInfo( "SE_109", false, 1, 39 ) },
        { 75, new SEInfo( "SE_110", false, 1, 48 ) },
        { 76, new SEInfo( "SE_111", false, 1, 46 ) },
        { 77, new SEInfo( "SE_112", false, 1, 44 ) },
        { 78, new SEInfo( "SE_113", false, 1, 44 ) },
        { 79, new SEInfo( "SE_114", false, 1, 45 ) },
        { 80, new SEInfo( "SE_115", false, 1, 6 ) },
        { 81, new SEInfo( "SE_117", false, 1, 45 ) },
        { 82, new SEInfo( "SE_118", false, 1, 10 ) },
        { 83, new SEInfo( "SE_119", false, 1, 11 ) },
        { 84, new SEInfo( "SE_120", false, 1, 45 ) },
        { 85, new SEInfo( "SE_121", false, 1, 40 ) },
        { 86, new SEInfo( "SE_122", false, 1, 10 ) },
        { 87, new SEInfo( "SE_124", false, 1, 10 ) },
        { 88, new SEInfo( "SE_125", false, 1, 10 ) },
        { 89, new SEInfo( "SE_127", false, 1, 10 ) },
        { 90, new SEInfo( "SE_129", false, 1, 10 ) },
        { 91, new SEInfo( "SE_130", false, 1, 10 ) },
        { 92, new SEInfo( "SE_131", false, 1, 10 ) },
        { 93, new SEInfo( "SE_132", false, 1, 20 ) },
        { 94, new SEInfo( "SE_133", false, 1, 20 ) },
        { 95, new SEInfo( "SE_134", false, 1, 20 ) },
        { 96, new SEInfo( "SE_135", true, 1, 20 ) },
        { 97, new SEInfo( "SE_136", false, 1, 20 ) },
        { 98, new SEInfo( "SE_137", false, 1, 21 ) },
        { 99, new SEInfo( "SE_138", false, 1, 21 ) },
        { 100, new SEInfo( "SE_139", false, 1, 21 ) },
        { 101, new SEInfo( "SE_140", false, 1, 21 ) },
        { 102, new SEInfo( "SE_141", false, 1, 21 ) },
        { 103, new SEInfo( "SE_143", false, 1, 21 ) },
        { 104, new SEInfo( "SE_144", false, 1, 21 ) },
        { 105, new SEInfo( "SE_145", false, 1, 21 ) },
        { 106, new SEInfo( "SE_146", true, 1, 22 ) },
        { 107, new SEInfo( "SE_147", false, 1, 22 ) },
        { 108, new SEInfo( "SE_148", false, 1, 22 ) },
        { 109, new SEInfo( "SE_149", false, 1, 22 ) },
        { 110, new SEInfo( "SE_150", false, 1, 23 ) },
        { 111, new SEInfo( "SE_151", false, 1, 23 ) },
        { 112, new SEInfo( "SE_152", false, 1, 23 ) },
        { 113, new SEInfo( "SE_153", true, 1, 24 ) },
        { 114, new SEInfo( "SE_154", false, 1, 24 ) },
        { 115, new SEInfo( "SE_155", false, 1, 24 ) },
        { 116, new SEInfo( "SE_156", false, 1, 30 ) },
        { 117, new SEInfo( "SE_157", false, 1, 30 ) },
        { 118, new SEInfo( "SE_159", false, 1, 25 ) },
        { 119, new SEInfo( "SE_160", false, 1, 25 ) },
        { 120, new SEInfo( "SE_161", false, 1, 25 ) },
        { 121, new SEInfo( "SE06D", true, 2, 0 ) },
        { 122, new SEInfo( "SE_163", false, 1, 25 ) },
        { 123, new SEInfo( "SE_164", false, 1, 26 ) },
        { 124, new SEInfo( "SE_165", true, 1, 26 ) },
        { 125, new SEInfo( "SE_166", false, 1, 26 ) },
        { 126, new SEInfo( "SE_167", false, 1, 26 ) },
        { 127, new SEInfo( "SE_168", false, 1, 26 ) },
        { 128, new SEInfo( "SE_169", false, 1, 26 ) },
        { 129, new SEInfo( "SE_170", false, 1, 27 ) },
        { 130, new SEInfo( "SE_171", true, 1, 27 ) },
        { 131, new SEInfo( "SE_172", false, 1, 27 ) },
        { 132, new SEInfo( "SE_173", false, 1, 27 ) },
        { 133, new SEInfo( "SE_174", false, 1, 27 ) },
        { 134, new SEInfo( "SE_175", false, 1, 28 ) },
        { 135, new SEInfo( "SE_176", false, 1, 28 ) },
        { 136, new SEInfo( "SE_177", true, 1, 28 ) },
        { 137, new SEInfo( "SE_178", false, 1, 45 ) },
        { 138, new SEInfo( "SE_179", false, 1, 28 ) },
        { 139, new SEInfo( "SE_180", false, 1, 29 ) },
        { 140, new SEInfo( "SE_181", false, 1, 29 ) },
        { 141, new SEInfo( "SE_182", false, 1, 31 ) },
        { 142, new SEInfo( "SE_183", false, 1, 30 ) },
        { 143, new SEInfo( "SE_184", false, 1, 31 ) },
        { 144, new SEInfo( "SE_185", false, 2, 0 ) },
        { 145, new SEInfo( "SE_186", false, 1, 32 ) },
        { 146, new SEInfo( "SE_187", false, 1, 8 ) },
        { 147, new SEInfo( "SE_188", false, 1, 7 ) },
        { 148, new SEInfo( "SE_189", true, 1, 31 ) },
        { 149, new SEInfo( "SE_190", false, 1, 9 ) },
        { 150, new SEInfo( "SE_191", false, 1, 31 ) },
        { 151, new SEInfo( "SE_192", false, 1, 33 ) },
        { 152, new SEInfo( "SE_193", false, 1, 33 ) },
        { 153, new SEInfo( "SE_194", false, 1, 33 ) },
        { 154, new SEInfo( "SE_195", false, 1, 33 ) },
        { 155, new SEInfo( "SE_196", false, 1, 34 ) },
        { 156, new SEInfo( "SE_197", false, 1, 34 ) },
        { 157, new SEInfo( "SE_198", false, 1, 34 ) },
        { 158, new SEInfo( "SE_199", false, 1, 34 ) },
        { 159, new SEInfo( "SE_200", false, 1, 35 ) },
        { 160, new SEInfo( "SE_201", false, 1, 35 ) },
        { 161, new SEInfo( "SE_202", true, 2, 0 ) },
        { 162, new SEInfo( "SE_203", true, 1, 36 ) },
        { 163, new SEInfo( "SE_204", true, 1, 37 ) },
        { 164, new SEInfo( "SE_205", false, 1, 22 ) },
    };

    /// <summary>
    /// Keys run from 0 to 59 with no gaps. Entries 56, 57 and 58 reuse the names held by
    /// sound-effect keys 27, 28 and 161, which is why GetBgmFullPathName sends them to the SE
    /// folder. Keys 0, 29, 30, 31, 33, 34, 36, 55 and 59 are the ones marked as not looping.
    /// </summary>
    private readonly static Dictionary<int, BGMInfo> SOUND_BGM_CLIP_FILE_NAME = new Dictionary<int, BGMInfo> {
        { 0, new BGMInfo( "muon", false ) },
        { 1, new BGMInfo( "SEQ_BGM01", true ) },
        { 2, new BGMInfo( "SEQ_BGM02", true ) },
        { 3, new BGMInfo( "SEQ_BGM03", true ) },
        { 4, new BGMInfo( "SEQ_BGM04", true ) },
        { 5, new BGMInfo( "SEQ_BGM05", true ) },
        { 6, new BGMInfo( "SEQ_BGM06", true ) },
        { 7, new BGMInfo( "SEQ_BGM07", true ) },
        { 8, new BGMInfo( "SEQ_BGM08", true ) },
        { 9, new BGMInfo( "SEQ_BGM09", true ) },
        { 10, new BGMInfo( "SEQ_BGM10", true ) },
        { 11, new BGMInfo( "SEQ_BGM11", true ) },
        { 12, new BGMInfo( "SEQ_BGM12", true ) },
        { 13, new BGMInfo( "SEQ_BGM13", true ) },
        { 14, new BGMInfo( "SEQ_BGM14", true ) },
        { 15, new BGMInfo( "SEQ_BGM15", true ) },
        { 16, new BGMInfo( "SEQ_BGM16", true ) },
        { 17, new BGMInfo( "SEQ_BGM17", true ) },
        { 18, new BGMInfo( "SEQ_BGM18", true ) },
        { 19, new BGMInfo( "BGM031", true ) },
        { 20, new BGMInfo( "SEQ_BGM20", true ) },
        { 21, new BGMInfo( "SEQ_BGM21", true ) },
        { 22, new BGMInfo( "SEQ_BGM22", true ) },
        { 23, new BGMInfo( "SEQ_BGM23", true ) },
        { 24, new BGMInfo( "SEQ_BGM24", true ) },
        { 25, new BGMInfo( "BGM087", true ) },
        { 26, new BGMInfo( "SEQ_BGM26", true ) },
        { 27, new BGMInfo( "SEQ_BGM27", true ) },
        { 28, new BGMInfo( "BGM150", true ) },
        { 29, new BGMInfo( "SEQ_BGM29", false ) },
        { 30, new BGMInfo( "SEQ_BGM30", false ) },
        { 31, new BGMInfo( "SEQ_BGM31", false ) },
        { 32, new BGMInfo( "SEQ_BGM32", true ) },
        { 33, new BGMInfo( "SEQ_BGM33A", false ) },
        { 34, new BGMInfo( "SEQ_BGM34", false ) },
        { 35, new BGMInfo( "SEQ_BGM35", true ) },
        { 36, new BGMInfo( "SEQ_BGM36", false ) },
        { 37, new BGMInfo( "SEQ_BGM37", true ) },
        { 38, new BGMInfo( "SEQ_BGM38", true ) },
        { 39, new BGMInfo( "SEQ_BGM39", true ) },
        { 40, new BGMInfo( "SEQ_BGM40", true ) },
        { 41, new BGMInfo( "SEQ_BGM41", true ) },
        { 42, new BGMInfo( "BGM001", true ) },
        { 43, new BGMInfo( "SEQ_BGM43", true ) },
        { 44, new BGMInfo( "BGM156", true ) },
        { 45, new BGMInfo( "BGM021", true ) },
        { 46, new BGMInfo( "BGM106", true ) },
        { 47, new BGMInfo( "SEQ_BGM47", true ) },
        { 48, new BGMInfo( "SEQ_BGM48", true ) },
        { 49, new BGMInfo( "SEQ_BGM49", true ) },
        { 50, new BGMInfo( "SEQ_BGM50", true ) },
        { 51, new BGMInfo( "SEQ_BGM51", true ) },
        { 52, new BGMInfo( "SEQ_BGM52", true ) },
        { 53, new BGMInfo( "SEQ_BGM53", true ) },
        { 54, new BGMInfo( "SEQ_BGM54", true ) },
        { 55, new BGMInfo( "SEQ_BGM55", false ) },
        { 56, new BGMInfo( "SE_OLD_72A", true ) },
        { 57, new BGMInfo( "SE_OLD_72B", true ) },
        { 58, new BGMInfo( "SE_202", true ) },
        { 59, new BGMInfo( "SEQ_BGM36a", false ) },
    };

    #endregion

    /// <summary>
    /// BGMのファイル名とパスの取得
    /// </summary>
    /// <param name="clip">取得するBGMのキュー名</param>
    /// <returns>Resourcesに格納されている場所からのファイルパス</returns>
    public static string GetBgmFullPathName( uint clip )
    {
        // An unknown cue yields an empty name here, so the result is only the folder. For example,
        // cue 100 gives "_Sound/BGM/".
        string file_name = GetBgmFileName( clip );
        // Default location. For example, cue 1 gives "_Sound/BGM/SEQ_BGM01".
        string file_path = "_Sound/BGM/" + file_name;

        // Only the cue numbers listed here change folders, and they override the default set just
        // above. A new music cue whose file is stored with the sound effects needs its own case
        // added here; otherwise the path points into the BGM folder.
        switch( clip ) {
        // 短いので特別にSE扱い
        case 0: // MUON
        case 56: // ようこそ！
        case 57: // いらっしゃいませ
        case 58: // ようこそ！いらっしゃいませ
            // Uses the same name, only with a different folder. For example, cue 56 gives
            // "_Sound/SE/SE_OLD_72A".
            file_path = "_Sound/SE/" + file_name;
            break;
        }

        return file_path;
    }

    public static string GetSeFileName( uint clip )
    {
        // The cast is unchecked by default, so a cue above int.MaxValue wraps to a negative key.
        // For example, 4294967295 becomes -1, which has no entry, so the empty fallback is
        // returned. The same holds for every getter below.
        if( SOUND_SE_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_SE_CLIP_FILE_NAME[ ( int )clip ].fileName;
        }

        // The empty string is the only sign of a missing entry that this method gives. A caller
        // using the name as a resource path should test for it first.
        return string.Empty; // ファイル名無し
    }

    public static bool GetSeIsLoop( uint clip )
    {
        // Same lookup as GetSeFileName, reading the loop flag instead of the name.
        if( SOUND_SE_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_SE_CLIP_FILE_NAME[ ( int )clip ].isLoop;
        }
        // An unknown cue is reported as not looping, the same answer as a real one-shot entry, so
        // the two cases cannot be told apart here.
        return false;
    }

    public static int GetSeType( uint clip )
    {
        // Same lookup, reading the type, which is 1 or 2 for every stored entry.
        if( SOUND_SE_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_SE_CLIP_FILE_NAME[ ( int )clip ].Type;
        }
        // 0 is outside the stored range of 1 to 2, so it marks an unknown cue.
        return 0;
    }

    public static int GetSeGroup( uint clip )
    {
        // Same lookup, reading the group.
        if( SOUND_SE_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_SE_CLIP_FILE_NAME[ ( int )clip ].Group;
        }
        // -1 rather than 0, because group 0 is held by many real entries, including every type-2
        // entry.
        return -1;
    }


    /// <summary>
    /// Same pattern as GetSeFileName, but on the music table. GetBgmFullPathName calls it to get
    /// the name it places after a folder.
    /// </summary>
    public static string GetBgmFileName( uint clip )
    {
        // Keys above 59, and cues that wrap to negative through the cast, miss the table and take
        // the fallback below.
        if( SOUND_BGM_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_BGM_CLIP_FILE_NAME[ ( int )clip ].fileName;
        }

        // Empty for an unknown cue. GetBgmFullPathName then returns a path that holds only the
        // folder.
        return string.Empty;
    }

    public static bool GetBgmIsLoop( uint clip )
    {
        // Reads the loop flag of the music entry. Cue 56, for example, returns true even though
        // its file is under the SE folder.
        if( SOUND_BGM_CLIP_FILE_NAME.ContainsKey( ( int )clip ) ) {
            return SOUND_BGM_CLIP_FILE_NAME[ ( int )clip ].isLoop;
        }

        // An unknown cue reads as not looping, the same answer as the entries marked false in the
        // table.
        return false;
    }
}
