/*
 * Gathers static helpers for a Unity project: layer and tag changes over object hierarchies,
 * Animator and AudioSource queries, collider and component setup, cloning objects with a reset
 * local pose, direction math, text file I/O, random numbers, bit flags and list or array
 * conversion. None of the methods keeps state, so they can be called in any order. Most
 * Unity-facing helpers check their inputs first, log an error and return a neutral value (false,
 * empty string, -1, null or zero vector) instead of throwing. The file helpers chain together: the
 * write and create methods call CreateDirectory before creating a file, and ReplaceText reads
 * through ReadText and then rewrites the whole file.
 */
namespace BriveLix
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    using System.IO;

    /// <summary>
    /// 全局工具库
    /// </summary>
    internal static class UtilTools
    {
        #region 层 Layer与Tag标签

        /// <summary>
        /// 改变物体层级，包含子物体
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        public static void ChangeLayer(Transform go, int layer)
        {
            // Passing true includes inactive descendants, and the returned array also contains
            // go's own Transform, so every node in the hierarchy is updated.
            Transform[] trans = go.GetComponentsInChildren<Transform>(true);
            foreach (var tran in trans)
            {
                tran.gameObject.layer = layer;
            }

            go.gameObject.layer = layer;
        }

        /// <summary>
        /// 改变物体以及子物体层级
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        public static void ChangeLayer(GameObject go, int layer)
        {
            // Same walk as the Transform overload: inactive children are included and the root is
            // part of the array.
            Transform[] trans = go.GetComponentsInChildren<Transform>(true);
            foreach (var tran in trans)
            {
                tran.gameObject.layer = layer;
            }

            go.layer = layer;
        }

        /// <summary>
        /// 改变物体以及子物体层级
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        /// <param name="includeChildren"></param>
        public static void ChangeLayer(GameObject go, int layer, bool includeChildren)
        {
            // When false, only the root's layer changes and children keep their own layers.
            if (includeChildren)
            {
                ChangeLayer(go, layer);
            }
            else
            {
                go.layer = layer;
            }
        }

        /// <summary>
        /// 改变物体以及子物体 Tag
        /// </summary>
        /// <param name="go"></param>
        /// <param name="tag"></param>
        public static void ChangeTag(Transform go, string tag)
        {
            // Unity throws when the tag is not defined in the project's tag list, and in that case
            // the loop stops partway through the hierarchy.
            Transform[] trans = go.GetComponentsInChildren<Transform>(true);
            foreach (var tran in trans)
            {
                tran.tag = tag;
            }

            go.tag = tag;
        }

        /// <summary>
        /// 改变物体以及子物体 Tag
        /// </summary>
        /// <param name="go"></param>
        /// <param name="tag"></param>
        public static void ChangeTag(GameObject go, string tag)
        {
            // Inactive descendants and the root itself are all in the array, so the whole
            // hierarchy gets the tag.
            Transform[] trans = go.GetComponentsInChildren<Transform>(true);
            foreach (var tran in trans)
            {
                tran.tag = tag;
            }

            go.tag = tag;
        }

        /// <summary>
        /// 改变物体以及子物体 Tag
        /// </summary>
        /// <param name="go"></param>
        /// <param name="tag"></param>
        /// <param name="includeChildren"></param>
        public static void ChangeTag(GameObject go, string tag, bool includeChildren)
        {
            // When false, only go's own tag is set.
            if (includeChildren)
            {
                ChangeTag(go, tag);
            }
            else
            {
                go.tag = tag;
            }
        }


        #endregion

        #region 动画Animator

        /// <summary>
        /// 检查当前动画是否是 XXX 动画
        /// </summary>
        /// <returns></returns>
        public static bool CheckCurrentAnimationStateName(GameObject go, string isName)
        {
            // A missing object or missing Animator is reported as false, which callers cannot tell
            // apart from "a different state is playing".
            if (go == null || go.GetComponent<Animator>() == null)
            {
                Debug.LogError("需要获取的物体为空或者其动画控制器为空，请检测");
                return false;
            }
            // Only layer 0 is checked. IsName matches either the bare state name or the
            // "Layer.State" path of the current state.
            return go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(isName);
        }

        /// <summary>
        /// 返回正在播放的动画 Clip 的名字
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentAnimationClipName(GameObject go)
        {
            // Stays empty when the guard fails or no clip is playing, so an empty result means
            // "unknown".
            string currentAnimationClipName = string.Empty;
            if (go == null || go.GetComponent<Animator>() == null)
            {
                Debug.LogError("需要获取的物体为空或者其动画控制器为空，请检测");
                return currentAnimationClipName;
            }
            try
            {
                // GetCurrentAnimatorClipInfo returns an empty array when layer 0 has no clip, so
                // [0] throws, and the catch below turns that into the empty-string result. With a
                // blend tree this takes the first entry of the array.
                currentAnimationClipName = go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name;
            }
            catch (Exception e)
            {
                Debug.LogError(e + "   控制器中动画为空，请检查");
            }

            return currentAnimationClipName;
        }

        /// <summary>
        /// 获取指定动画的 AnimationClip 剪辑长度
        /// 如果为正则返回长度信息
        /// 如果为负则表示异常
        /// </summary>
        /// <param name="go"></param>
        /// <param name="clipName"></param>
        /// <returns></returns>
        public static float GetAnimationClipLength(GameObject go, string clipName)
        {
            // Negative results signal failure. Real clip lengths are in seconds and are zero or
            // more, so callers should test for less than zero.
            if (go == null || go.GetComponent<Animator>() == null)
            {
                Debug.LogError("需要获取的物体为空或者其动画控制器为空，请检测");
                return -1;
            }
            // Searches every clip referenced by the controller, not just the current state, so the
            // clip does not need to be playing.
            var clips = go.GetComponent<Animator>().runtimeAnimatorController.animationClips;
            foreach (var item in clips)
            {
                // Names are compared exactly and case-sensitively, and the first clip with that
                // name wins.
                if (item.name == clipName)
                {
                    return item.length;
                }
            }

            // -1 is also returned when no clip has that name, the same value as the
            // missing-Animator case.
            return -1;
        }


        #endregion

        #region 音频Audio

        /// <summary>
        /// 如果音乐正在播放，就跳过不管，否则开始播放
        /// </summary>
        /// <returns></returns>
        public static void PlaySoundInOrder(AudioSource audioSource, AudioClip audioClip)
        {
            if (audioSource == null || audioClip == null)
            {
                Debug.LogError("音频播放器为空或者音频剪辑为空，请检查!");
                return;
            }
            // A sound already playing is left alone, even if it is a different clip, so the new
            // clip is dropped rather than queued.
            if (!audioSource.isPlaying)
            {
                audioSource.clip = audioClip;
                audioSource.Play();
            }
        }

        /// <summary>
        /// 如果音乐正在播放，就跳过不管，否则根据 delayTime 时间开始播放
        /// </summary>
        /// <returns></returns>
        public static void PlaySoundInOrder(AudioSource audioSource, AudioClip audioClip, float delayTime)
        {
            if (audioSource == null || audioClip == null)
            {
                Debug.LogError("音频播放器为空或者音频剪辑为空，请检查!");
                return;
            }

            // Negative delays are clamped, so -0.5 becomes 0 and the clip starts at once.
            if (delayTime < 0)
            {
                delayTime = 0;
            }

            // As in the overload without a delay, a busy source ignores the request entirely.
            if (!audioSource.isPlaying)
            {
                audioSource.clip = audioClip;
                audioSource.PlayDelayed(delayTime);
            }
        }

        /// <summary>
        /// 没有的话就播，如果有的就停掉重新的播放
        /// </summary>
        /// <returns></returns>
        public static void PlaySound(AudioSource audioSource, AudioClip audioClip)
        {
            if (audioSource == null || audioClip == null)
            {
                Debug.LogError("音频播放器为空或者音频剪辑为空，请检查!");
                return;
            }

            // Unlike PlaySoundInOrder, a playing sound is cut off, so the newest request always
            // wins.
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.clip = audioClip;
            audioSource.Play();
        }

        /// <summary>
        /// 没有的话就播，如果有的就停掉重新按照 delayTime 时间的播放
        /// </summary>
        /// <returns></returns>
        public static void PlaySound(AudioSource audioSource, AudioClip audioClip, float delayTime)
        {
            if (audioSource == null || audioClip == null)
            {
                Debug.LogError("音频播放器为空或者音频剪辑为空，请检查!");
                return;
            }

            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.clip = audioClip;
            // PlayDelayed takes seconds, and delayTime is passed through without clamping here.
            audioSource.PlayDelayed(delayTime);
        }


        #endregion

        #region 物理碰撞

        /// <summary>
        /// 设置物体碰撞器是否启用
        /// </summary>
        /// <returns></returns>
        public static void SetColliderEnable<T>(GameObject go, bool enable) where T : Collider
        {
            // GetComponent<T> finds the first collider of type T only, so an object with several
            // colliders of that type has just one toggled.
            if (go == null || go.GetComponent<T>() == null)
            {
                Debug.LogError("物体为空或者物体身体不带有 " + typeof(T) + " 碰撞器，请检查!");
                return;
            }
            T t = go.GetComponent<T>();
            t.enabled = enable;
        }



        #endregion

        #region 组件与文件操作

        /// <summary>
        /// 为物体设置父节点
        /// </summary>
        /// <returns></returns>
        public static void SetParent(Transform original, Transform parent)
        {
            if (original == null || parent == null)
            {
                Debug.LogError("要设置的物体为空或要设置的父节点为空，请检测!");
                return;
            }

            // Assigning parent keeps the child's world position, rotation and scale, and Unity
            // adjusts the local values to match.
            original.parent = parent;
        }

        /// <summary>
        /// 重置组件状态
        /// </summary>
        /// <returns></returns>
        public static void ResetTransform(Transform go)
        {
            // Puts the object at its parent's origin with no rotation and unit scale. Without a
            // parent, these local values are world values.
            go.localPosition = Vector3.zero;
            go.localEulerAngles = Vector3.zero;
            go.localScale = Vector3.one;
        }

        /// <summary>
        /// 重置组件状态
        /// </summary>
        /// <returns></returns>
        public static void ResetTransform(GameObject go)
        {
            ResetTransform(go.transform);
        }

        /// <summary>
        /// 为物体添加组件
        /// </summary>
        /// <returns></returns>
        public static T AddComponent<T>(GameObject go) where T : Component
        {
            if (go == null)
            {
                Debug.LogError("要添加组件的物体为空，请检查");
                return null;
            }
            // Returns null both for a missing object and for an existing component, so a null
            // result does not tell the caller which case occurred. The existing component is not
            // returned.
            if (go.GetComponent<T>() != null)
            {
                Debug.LogError("物体已有 " + typeof(T) + " 无须再次添加");
                return null;
            }
            return go.AddComponent<T>();
        }

        /// <summary>
        /// 为物体添加组件
        /// </summary>
        /// <returns></returns>
        public static T AddComponent<T>(Transform go) where T : Component
        {
            // Forwards to the GameObject overload, so the same duplicate check and null results
            // apply.
            return AddComponent<T>(go.gameObject);
        }



        /// <summary>
        /// 返回系统当前时间
        /// </summary>
        /// <returns></returns>
        public static string GetDateTime()
        {
            // Uses local time, not UTC.
            DateTime dt = System.DateTime.Now;
            string year = dt.Year.ToString();
            string month = dt.Month.ToString();
            string day = dt.Day.ToString();
            string hour = dt.Hour.ToString("00");
            string minute = dt.Minute.ToString("00");
            string second = dt.Second.ToString("00");
            // Gives the form year-M-d HH:mm:ss. Month and day are not zero-padded, but hour,
            // minute and second are always two digits on a 24-hour clock.
            return year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
        }

        /// <summary>
        /// 获得区间范围内的随机整数
        /// 最小数和最大数都能取到
        /// </summary>
        /// <returns></returns>
        public static int Random(int minInt, int maxInt)
        {
            // The int overload of UnityEngine.Random.Range excludes its upper bound, so +1 makes
            // maxInt reachable. For example, (1, 3) calls Range(1, 4) and returns 1, 2 or 3.
            int random = UnityEngine.Random.Range(minInt, maxInt + 1);
            return random;
        }

        /// <summary>
        /// 获得区间范围内的随机整数
        /// 最小数和最大数都能取到
        /// 并根据个数随机
        /// </summary>
        /// <returns></returns>
        public static List<int> GetRandomIntList(int minInt, int maxInt, int count)
        {
            // Draws without replacement, so the values are distinct and in random order. For
            // example, (1, 5, 3) might give [4, 1, 5].
            List<int> randomList = new List<int>();
            List<int> randomPool = new List<int>();
            // Builds every candidate from minInt to maxInt inclusive. If minInt is greater than
            // maxInt, the pool stays empty.
            for (int i = minInt; i <= maxInt; i++)
            {
                randomPool.Add(i);
            }
            for (int i = 0; i < count; i++)
            {
                // Each draw picks a random position in the remaining pool. If count is larger than
                // the pool, the pool runs empty, Range(0, 0) returns 0, and indexing the empty
                // list throws.
                int index = UnityEngine.Random.Range(0, randomPool.Count);
                int value = randomPool[index];
                // Pool values are unique, so removing by value takes out exactly the entry just
                // drawn.
                randomPool.Remove(value);
                randomList.Add(value);
            }

            return randomList;
        }

        /// <summary>
        /// 获得区间范围内的随机整数
        /// 最小数和最大数都能取到
        /// 随机到最大数不会超过最大数
        /// </summary>
        /// <returns></returns>
        public static List<int> GetRandomIntList(int minInt, int maxInt)
        {
            // Count is the size of the whole range, so the result is a full shuffle of
            // minInt..maxInt. For example, (2, 4) asks for 3 values and returns some order of 2, 3
            // and 4.
            return GetRandomIntList(minInt, maxInt, maxInt + 1 - minInt);
        }

        /// <summary>
        /// 物体排列公式: 首先得到第一个物体的位置
        /// </summary>
        /// <param name="itemCount">物体个数</param>
        /// <param name="interval">物体之间的间距(假设只是垂直方向或者水平方向)</param>
        /// <returns></returns>
        public static float GetStartPosition(int itemCount, float interval)
        {
            // Invalid input gives 0 after logging, which is also a valid start position for a
            // single item.
            if (itemCount <= 0 || interval < 0)
            {
                Debug.LogError("物体个数应该大于 0 且间隔数应该大于等于 0 ");
                return 0;
            }

            // Returns the first coordinate of itemCount items spaced interval apart and centred on
            // zero. Even counts have no item at zero.
            if (itemCount % 2 == 0)//########偶数物体排列################
            {
                int item = itemCount / 2;
                // For example, 4 items at interval 2 give item = 2, so -4 + 1 = -3, and the row is
                // -3, -1, 1, 3.
                return -item * interval + interval / 2;
            }

            //##########奇数排列#################
            int itemA = (itemCount - 1) / 2;
            // For example, 3 items at interval 2 give itemA = 1, so the start is -2, and the row
            // is -2, 0, 2 with the middle item at zero.
            return -itemA * interval;
        }

        /// <summary>
        /// 获取当前网络状态
        /// </summary>
        /// <returns></returns>
        public static NetworkReachability GetNetworkReachabilityType()
        {
            // This reports only the kind of reachability Unity detects, such as carrier data or
            // local area network. It does not test whether a particular server can be reached.
            return Application.internetReachability;
        }
        #endregion

        #region 资源加载和游戏物体生成

        /// <summary>
        /// 复制物体
        /// </summary>
        /// <param name="original">被复制的模型</param>
        /// <returns></returns>
        public static GameObject Instantiate(GameObject original)
        {
            // Unity appends "(Clone)" to the new object's name, so the next line restores the
            // original name.
            GameObject copyObj = GameObject.Instantiate(original);
            copyObj.name = original.name;
            // With no parent these local values are world values, so the copy always appears at
            // the world origin, unrotated and at unit scale, whatever the original's pose.
            copyObj.transform.localPosition = Vector3.zero;
            copyObj.transform.localEulerAngles = Vector3.zero;
            copyObj.transform.localScale = Vector3.one;
            // Copies of an inactive template are switched on, so prefabs can be stored disabled
            // and still be usable when cloned.
            if (!copyObj.activeSelf)
            {
                copyObj.SetActive(true);
            }
            return copyObj;
        }
        /// <summary>
        /// 复制物体
        /// </summary>
        /// <param name="original">被复制的模型</param>
        /// <param name="parent">设置父节点</param>
        /// <returns></returns>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copyObj = GameObject.Instantiate(original);
            copyObj.name = original.name;
            // The parent is set before the reset, so the zero and one values are relative to the
            // parent and the copy sits exactly at the parent's origin.
            copyObj.transform.parent = parent;
            copyObj.transform.localPosition = Vector3.zero;
            copyObj.transform.localEulerAngles = Vector3.zero;
            copyObj.transform.localScale = Vector3.one;
            if (!copyObj.activeSelf)
            {
                copyObj.SetActive(true);
            }
            return copyObj;
        }
        /// <summary>
        /// 复制物体
        /// </summary>
        /// <param name="original">被复制的模型</param>
        /// <param name="destroyTime">设置多长时间后销毁</param>
        /// <returns></returns>
        public static void Instantiate(GameObject original, float destroyTime)
        {
            // This overload keeps the original's pose and the "(Clone)" name. It returns nothing,
            // so the copy can only be reached through a scene search.
            GameObject copyObj = GameObject.Instantiate(original);
            if (!copyObj.activeSelf)
            {
                copyObj.SetActive(true);
            }
            // Destruction is scheduled destroyTime seconds ahead. The copy is activated first so
            // it is visible for that whole time.
            GameObject.Destroy(copyObj, destroyTime);
        }
        /// <summary>
        /// 复制物体
        /// </summary>
        /// <param name="original">被复制的模型</param>
        /// <param name="isBake">复制的物体是否遵循烘焙数据, 该数据存储在被复制的物体组件 Renderer 中的 lightmapIndex，lightmapScaleOffset 中</param>
        /// <returns></returns>
        public static void Instantiate(GameObject original, bool isBake)
        {
            GameObject copyObj = GameObject.Instantiate(original);
            if (isBake)
            {
                // Requires a Renderer on both the original and the copy. Copying the lightmap
                // index and scale-offset lets the clone sample the same baked lightmap region as
                // the original.
                copyObj.GetComponent<Renderer>().lightmapIndex = original.GetComponent<Renderer>().lightmapIndex;
                copyObj.GetComponent<Renderer>().lightmapScaleOffset = original.GetComponent<Renderer>().lightmapScaleOffset;
            }
            if (!copyObj.activeSelf)
            {
                copyObj.SetActive(true);
            }
        }


        #endregion

        #region 旋转Rotation方向Direction

        /// <summary>
        /// 获得指定物体的方向，根据传入的角度与向上偏移量计算得到
        /// </summary>
        /// <param name="original">指定物体</param>
        /// <param name="offsetAngle">传入角度与向上偏移量</param>
        /// <returns></returns>
        public static Vector3 GetDirection(GameObject original, float offsetAngle)
        {
            if (original == null)
            {
                Debug.LogError("目标物体为空,请检查！");
                return Vector3.zero;
            }

            // Uses the object's own axes, so the result follows the object's current rotation
            // rather than world axes.
            Vector3 forward = original.transform.forward;
            Vector3 direction = Vector3.zero;

            //进行角度划线
            Quaternion quaternion = Quaternion.AngleAxis(offsetAngle, original.transform.up);
            // Rotates forward by offsetAngle degrees about the object's up axis, giving a
            // unit-length direction. For an unrotated object, 90 gives its right vector and -90
            // its left.
            direction = quaternion * forward;

            //返回方向
            return direction;
        }

        /// <summary>
        /// 获取朝向指定目标点的欧拉角度
        /// </summary>
        /// <param name="originalObj">指定物体</param>
        /// <param name="targetPoint">目标点</param>
        /// <returns></returns>
        public static Vector3 GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
        {
            // Measures from the world position, so targetPoint must also be in world space.
            Vector3 lookAtDir = targetPoint - originalObj.position;
            Quaternion quaternion = Quaternion.LookRotation(lookAtDir);
            // eulerAngles returns each component in the 0 to 360 range, so a target slightly to
            // the left yields a yaw near 360 rather than a negative value.
            Vector3 lookAtEuler = quaternion.eulerAngles;
            return lookAtEuler;
        }

        #endregion

        #region 文件操作

        /// <summary>
        /// 创建地址为 path 的文件
        /// </summary>
        /// <param name="path">文件地址</param>
        public static void CreateFile(string path)
        {
            // An existing file is left untouched, so calling this never clears content.
            if (!File.Exists(path))
            {
                CreateDirectory(path);
                // CreateText opens a writer, and disposing it at once leaves an empty file on
                // disk.
                using (File.CreateText(path)) { }
            }
        }

        /// <summary>
        /// 删除地址为 path 的文件
        /// </summary>
        /// <param name="path">文件地址</param>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                // Missing files are skipped silently, and only a real deletion is logged.
                File.Delete(path);
                Debug.Log("成功删除文件:" + path);
            }
        }

        /// <summary>
        /// 写入 text 到 path 文件中
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <param name="text">文本内容</param>
        /// <param name="coverage">是否覆盖文件</param>
        public static void WriteText(string path, string text, bool coverage)
        {
            // Deleting first makes the call below take its create branch, so coverage = true
            // replaces the content instead of appending.
            if (coverage && File.Exists(path))
            {
                File.Delete(path);
            }
            WriteText(path, text);
        }

        /// <summary>
        /// 写入 text 到 path 文件中
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <param name="text">文本内容</param>
        public static void WriteText(string path, string text)
        {
            // Write adds no line break, so repeated calls join texts directly. For example, "a"
            // then "b" leaves "ab".
            if (!File.Exists(path))
            {
                CreateDirectory(path);
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.Write(text);
                }
            }
            else
            {
                // AppendText adds to the end of the existing content without reading it.
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.Write(text);
                }
            }
        }

        /// <summary>
        /// 写入 text 到 path 文件中
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <param name="text">文本内容</param>
        /// <param name="coverage">是否覆盖文件</param>
        public static void WriteLineText(string path, string text, bool coverage)
        {
            // As in WriteText, deleting first turns the append into a fresh write.
            if (coverage && File.Exists(path))
            {
                File.Delete(path);
            }
            WriteLineText(path, text);
        }

        /// <summary>
        /// 写入 text 到 path 文件中
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <param name="text">文本内容</param>
        public static void WriteLineText(string path, string text)
        {
            if (!File.Exists(path))
            {
                CreateDirectory(path);
                using (StreamWriter sw = File.CreateText(path))
                {
                    // WriteLine appends the platform newline after text, so each call adds one
                    // line.
                    sw.WriteLine(text);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.WriteLine(text);
                }
            }
        }

        /// <summary>
        /// 替换文件 path 的特定 line 为 text
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <param name="line">指定行数</param>
        /// <param name="text">要替换的内容</param>
        public static void ReplaceText(string path, int line, string text)
        {
            // Line numbers start at 1. Zero or negative values are rejected with a log message.
            if (line < 1)
            {
                Debug.LogError("Line is start from 1");
                return;
            }
            // A missing file is ignored without any log, because ReadText is never called.
            if (File.Exists(path))
            {
                string readText = ReadText(path);
                string[] lines = readText.Split('\n');
                // A line number past the last line throws IndexOutOfRangeException, and the file
                // is left unchanged.
                lines[line - 1] = text;
                readText = string.Join("\n", lines);
                // This StreamWriter constructor truncates the file, so the joined text replaces
                // everything. It is safe here because the content was fully read into memory
                // first.
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(readText);
                }
            }
        }

        /// <summary>
        /// 读取 path 地址文件中的内容
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <returns></returns>
        public static string ReadText(string path)
        {
            // A missing file gives an empty string after logging, which callers cannot tell apart
            // from an empty file.
            if (!File.Exists(path))
            {
                Debug.LogError("Null text found! Path:" + path);
                return string.Empty;
            }
            using (StreamReader sr = File.OpenText(path))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="path"></param>
        public static void CreateDirectory(string path)
        {
            // The last '/' segment is treated as a file name and never created, so this expects a
            // file path. Paths using only backslashes are not split, and nothing is created for
            // them.
            Debug.Log("生成文件夹 -- 全局路径：" + path);
            string[] strArrDir = path.Split('/');
            string temp = strArrDir[0];
            // Builds each prefix in turn. For example, "Data/Logs/a.txt" checks and creates
            // "Data/Logs". Directory.CreateDirectory also creates any missing parents, so the
            // first segment does not need its own step.
            for (int i = 1; i < strArrDir.Length - 1; i++)
            {
                temp += "/" + strArrDir[i];
                if (!Directory.Exists(temp))
                {
                    Directory.CreateDirectory(temp);
                }
            }
        }

        /// <summary>
        /// 去掉字符串打头的标记字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string RemoveBOM(string str)
        {
            if (str != null)
            {
                // Replace removes every U+FEFF character in the string, not only a leading one.
                str = str.Replace("\uFEFF", string.Empty);
            }
            return str;
        }


        #endregion

        #region 数学与数据结构
        /// <summary>
        /// 传入秒数，返回分钟:秒
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public static string Second2Minute(int second)
        {
            string retStr = string.Empty;
            // Minutes are not wrapped into hours. For example, 125 gives "2:05" and 3725 gives
            // "62:05".
            int intM = second / 60;
            int intS = second % 60;
            // Pads seconds 0 to 9 to two digits. Minutes are never padded.
            string convertS = intS <= 9 ? ("0" + intS) : intS.ToString();
            retStr = intM + ":" + convertS;
            return retStr;
        }

        /// <summary>
        /// 位标志-用于网络传输优化
        /// 标记 byte 的第 index 位置为 flag
        /// </summary>
        public static byte FlagByte(byte data, int index, bool flag)
        {
            // index is 1-based: 1 is the lowest bit and 8 the highest.
            if (index > 8 || index < 1)
            {
                throw new ArgumentOutOfRangeException();
            }
            // For index 1 this yields 1, the same as 1 << 0, so every index maps to bit (index -
            // 1). For example, index 3 gives mask 4.
            int flagByte = index == 1 ? index : (1 << (index - 1));
            // Setting ORs the mask in and clearing ANDs with its complement. For example, data 1,
            // index 3 and flag true give 5, and data 5, index 1 and flag false give 4.
            return flag ? (byte)(data | (flagByte)) : (byte)(data & (~flagByte));
        }

        /// <summary>
        /// 位标志-用于网络传输优化
        /// 判断 byte 的第 index 位置是否为 flag
        /// </summary>
        public static bool GetByteFlag(byte data, int index)
        {
            if (index < 1 || index > 8)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Mathf.Pow with base 2 and exponents 0 to 7 gives exact values 1 to 128, so the float
            // is safe to cast and compare.
            float flagByte = Mathf.Pow(2, index - 1);
            // The masked int is converted to float for the comparison, and the result is true only
            // when that single bit is set. For example, data 5 with index 3 gives 4, which equals
            // 4.
            return (data & ((int)flagByte)) == flagByte;
        }

        /// <summary>
        /// 将一个数组转换成一个集合
        /// </summary>
        public static List<T> ArrayToList<T>(T[] array)
        {
            // An empty array returns null rather than an empty list, so callers must check for
            // null.
            if (array.Length == 0)
            {
                return null;
            }
            List<T> lists = new List<T>();
            int arrayCount = array.Length;
            for (int i = 0; i < arrayCount; i++)
            {
                lists.Add(array[i]);
            }
            return lists;
        }

        /// <summary>
        /// 将一个元素为int的集合转成byte数组
        /// </summary>
        public static byte[] IntListToByteArr(List<int> intList)
        {
            int intListCount = intList.Count;
            byte[] intByteArr = new byte[intListCount];
            for (int i = 0; i < intListCount; i++)
            {
                // In C#'s default unchecked context the cast keeps only the low 8 bits. For
                // example, 300 becomes 44 and -1 becomes 255.
                intByteArr[i] = (byte)intList[i];
            }
            return intByteArr;
        }

        /// <summary>
        /// 将数组中的信息输出到事件内容中
        /// </summary>
        /// <returns></returns>
        public static string ArrayToMsg<T>(T[] array)
        {
            string msg = string.Empty;
            int arrayCount = array.Length;
            for (int i = 0; i < arrayCount; i++)
            {
                // Each element is followed by two spaces, including the last. For example, [1, 2]
                // gives "1  2  ". A null element adds nothing but its separator.
                msg = msg + array[i] + "  ";
            }
            return msg;
        }

        /// <summary>
        /// 将 list 中的信息输出到事件内容中
        /// </summary>
        /// <returns></returns>
        public static string ListToMsg<T>(List<T> list)
        {
            string msg = string.Empty;
            int arrayCount = list.Count;
            for (int i = 0; i < arrayCount; i++)
            {
                // Same formatting as ArrayToMsg, with two spaces after every element including the
                // last.
                msg = msg + list[i] + "  ";
            }
            return msg;
        }

        /// <summary>
        /// 对集合从大到小排序
        /// </summary>
        public static List<T> SortMaxToMin<T>(List<T> sourceList)
        {
            // Sorts the caller's list in place using the default comparer, so T must be
            // comparable. The returned reference is the same list, not a copy.
            sourceList.Sort();
            // Reversing the ascending order gives largest first. For example, [3, 1, 2] becomes
            // [3, 2, 1].
            sourceList.Reverse();
            return sourceList;
        }
        #endregion
    }
}
