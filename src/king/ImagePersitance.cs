/*
 * Caches promo images on disk per system name, keyed in PlayerPrefs by a saved version number.
 * GetImg loads the local PNG when the saved version and the file both match, and otherwise
 * downloads from the promo image URL, hands the sprite to the callback, then writes the PNG and
 * the version.
 */
using System;
using System.IO;
using UniRx;
using UnityEngine;

namespace king
{
    public class ImagePersitance
    {
        const string imgPref = "Image Version Saved";

        public static void GetImg(string sys_name, long version, Action<Sprite> cb)
        {
            // -1 means no version was ever saved; both a matching saved version and the file itself
            // are required to skip the download.
            int alreadySaved = PlayerPrefs.GetInt(imgPref + sys_name, -1);
            // Stored values are version + 1: a request for version 3 saves 4, and a later request
            // for 3 compares 4 with 4 and loads from disk.
            if (alreadySaved != -1 && alreadySaved == (int)version + 1 && ImageExists(sys_name))
            {
                cb.Invoke(LoadImg(sys_name));
            }
            else
            {
                DLImg(sys_name, (int)version + 1, cb);
            }
        }

        public static int SavedVer(string sys_name)
        {
            int alreadySaved = PlayerPrefs.GetInt(imgPref + sys_name, -1);
            return alreadySaved;
        }

        public static bool ImageExists(string sys_name)
        {
            return File.Exists(ImgPath(sys_name));
        }

        static void DLImg(string sys_name, int version, Action<Sprite> cb)
        {
            Debug.Log("DL!!: " + sys_name);
            string downloadURL = JsonPersistance._promoImgs + sys_name;
            var www = DownloadImg.GetWWW(downloadURL)
                .Subscribe(
                    x => {
                      Debug.Log("DL!!Done: " + sys_name);
                      // The callback runs before the image is written; on a download error only a
                      // log entry is made and the callback is not called.
                      cb(GenSprite(x));
                      SaveImg(x, sys_name, version);
                    },
                    xerr => {
                       Debug.Log(xerr);
                    });;
        }

        public static void SaveImg(Texture2D img, string sys_name, int version)
        {
            string ipath = ImgPath(sys_name);
            File.WriteAllBytes(ipath, img.EncodeToPNG());
            // Written after the file, so a failed write leaves the old version in place.
            PlayerPrefs.SetInt(imgPref + sys_name, version);
            PlayerPrefs.Save();
        }

        public static Sprite LoadImg(string sys_name)
        {
            Texture2D loadedImg = LoadPNG(ImgPath(sys_name));
            return GenSprite(loadedImg);
        }

        static Sprite GenSprite(Texture2D x)
        {
            return Sprite.Create(x, new Rect(0, 0, x.width, x.height), new Vector2(0.5f, 0.5f));
        }


        static string ImgPath(string sys_name)
        {
            // One file per system name, with no extension, inside persistentDataPath.
            return string.Format("{0}/{1}", Application.persistentDataPath, sys_name);
        }

        public static Texture2D LoadPNG(string filePath)
        {
            Texture2D tex = null;
            // Returns null for a missing file; LoadImage replaces the 4x4 size with the PNG's own
            // size.
            if (File.Exists(filePath))
            {
                var fileData = File.ReadAllBytes(filePath);
                tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
                tex.LoadImage(fileData);
            }
            return tex;
        }
    }
}
