/*
 * Keeps one dictionary from asset path to loaded object that survives scene loads. Add stores
 * paths with a leading Assets segment cut off. BundleListAdd filters a path list down to the paths
 * not yet pooled. CachedObject returns an asset from a freshly loaded dictionary when it has one,
 * storing it in the pool, or else from the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace TORVATRA.Game.Touken.Common
{
    public class PoolManager : SingletonMonoBehaviour<PoolManager>
    {
        #region 定数
        /// <summary> オブジェクト分別用文字列</summary>
        private const string OBJECT_TYPE = "ObjectType";
        #endregion

        #region プロパティ
        /// <summary>リソースプール</summary>
        private Dictionary<string, UnityEngine.Object> _Pool = new Dictionary<string, UnityEngine.Object>();
        #endregion


        /// <summary>
        /// リソースプール
        /// </summary>
        public Dictionary<string, UnityEngine.Object> Pool
        {
            get
            {
                return _Pool;
            }
        }

        /// <summary>
        /// 起動時
        /// </summary>
        public void Awake()
        {
            if (this != PoolManager.Instance)
            {
                // Destroy(this) removes only this component from a duplicate; the first instance
                // is kept across scene loads.
                Destroy(this);
            }
            else
            {
                DontDestroyOnLoad(this);
            }
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="Path">キー</param>
        /// <param name="Obj">値</param>
        public void Add(string Path, UnityEngine.Object Obj)
        {
            if (Path.StartsWith("Assets"))
            {
                // Removes the first seven characters, so Assets/Foo.prefab becomes Foo.prefab; any
                // path starting with Assets loses seven characters.
                Path = Path.Remove(0, 7);
            }

            if (_Pool.ContainsKey(Path))
            {
                // A repeated path replaces the stored object instead of throwing as Dictionary.Add
                // would.
                _Pool[Path] = Obj;
            }
            else
            {
                _Pool.Add(Path, Obj);
            }
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="Assets">リソース</param>
        public void Add(Dictionary<string, UnityEngine.Object> Assets)
        {
            foreach (KeyValuePair<string, UnityEngine.Object> kv in Assets)
            {
                Add(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="Path">キー</param>
        public void Remove(string Path)
        {
            // Matches the key exactly, without Add's prefix stripping; a missing key does nothing.
            if (_Pool.ContainsKey(Path))
            {
                _Pool.Remove(Path);
            }
        }

        /// <summary>
        /// プールの同期
        /// </summary>
        /// <param name="bundleList"></param>
        public List<string> BundleListAdd(List<string> bundleList)
        {
            // Keeps input order and any duplicates, and checks the singleton's pool rather than
            // this instance's.
            var tmpList = new List<string>();
            string path;
            foreach (var assets_path in bundleList)
            {
                path = assets_path;
                if (!SingletonMonoBehaviour<PoolManager>.Instance.Pool.ContainsKey(path))
                {
                    tmpList.Add(path);
                }
            }

            return tmpList;
        }

        /// <summary>
        ///　プールするクラス
        /// </summary>
        /// <param name="Assets">アセット</param>
        /// <param name="path">パス</param>
        /// <returns></returns>
        public UnityEngine.Object CachedObject(Dictionary<string, UnityEngine.Object> Assets, string path)
        {
            var result = new UnityEngine.Object();
            // Fresh assets win over the pool. If neither has the path, the object constructed
            // before the checks is returned.
            if (Assets.ContainsKey(path))
            {
                result = Assets[path];
                // An entry the pool already holds for this path is overwritten.
                SingletonMonoBehaviour<PoolManager>.Instance.Pool[path] = Assets[path];
            }
            else if (SingletonMonoBehaviour<PoolManager>.Instance.Pool.ContainsKey(path))
            {
                result = SingletonMonoBehaviour<PoolManager>.Instance.Pool[path];
            }
            return result;
        }
    }
}
