/*
 * Keeps one localization cache file per NCLanguage value in a folder that is created on demand,
 * naming each file by MCEncryptHelper.ToHashKey of the language name. Load points Localization at
 * these paths, IsExistsCache checks for one, and ClearLocalCache deletes them.
 */
using System;
using System.IO;
using ElbeRix.Unity.IO;

namespace Net {
    public class LocalizeManager {
        private static string LocalFileDirectory {
            get {
                // Creating the folder here means any path built from this property sits in an
                // existing directory.
                if (Directory.Exists(ClientDefine.LocalizeDirPath) == false) {
                    Directory.CreateDirectory(ClientDefine.LocalizeDirPath);
                }

                return ClientDefine.LocalizeDirPath;
            }
        }

        private static string GetLocalFilePath(NCLanguage language) {
            return LocalFileDirectory + "/" + MCEncryptHelper.ToHashKey(language.ToString());
        }

        public LocalizeManager() {
        }

        public void BootLoad(Action<bool> didEnd) {
            Localization.language = NCLanguage.English.ToString();
            // English is forced and false always reported.
            didEnd(false);
        }

        public void Load() {
            foreach (NCLanguage language in Enum.GetValues(typeof(NCLanguage))) {
                // Every enum value gets a path, whether or not its file exists yet.
                Localization.SetOverrideLanguage(language.ToString(), GetLocalFilePath(language));
            }
        }

        public bool IsExistsCache(NCLanguage language) {
            return File.Exists(GetLocalFilePath(language));
        }

        /// <summary>
        /// ローカルのローカライズキャッシュ情報をクリアする
        /// </summary>
        public void ClearLocalCache() {
            foreach (NCLanguage language in Enum.GetValues(typeof(NCLanguage))) {
                string filePath = GetLocalFilePath(language);
                // Missing files are skipped, so repeated clears do not throw.
                if (File.Exists(filePath)) {
                    File.Delete(filePath);
                }
            }
        }
    }
}
