/*
 * Fixed pair of a prefab's resource path and its name, set once at construction; StartPanel, for
 * example, passes "UIPrefab/StartMenu" and "StartMenu".
 */
using UnityEngine;

namespace UIManager
{
    public class UIType
    {
        //存储对应Prebenf的文件夹路径
        private string _Path;

        public string Path
        {
            get
            {
                return _Path;
            }
        }

        //存储Prefeb名称
        private string _Name;

        public string Name
        {
            get { return _Name; }
        }



        public UIType(string UI_Path, string UI_Name)
        {
            _Path = UI_Path;
            _Name = UI_Name;
        }
    }
}
