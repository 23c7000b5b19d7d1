using System;
using System.Text;

using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    /// <summary>
    /// Setting that holds the key bound to one ContInput button; its name is the button's name.
    /// Keys.None ("None") marks a bind cleared as a duplicate.
    /// </summary>
    class SettingKeyBind : Setting
    {
        private Keys keyBound;

        public SettingKeyBind(StringBuilder sbName, Keys keyBound)
        {
            this.sbName = sbName;
            this.keyBound = keyBound;
        }

        public override string SaveString()
        {
            return keyBound.ToString();
        }

        /// <summary>
        /// Applies the key to the input object. A "None" bind is left out, so the button keeps
        /// its last key until a new one is set.
        /// </summary>
        public override void UpdateSetting(ContInput contInput)
        {
            if (keyBound != Keys.None)
                contInput.SetKey(sbName.ToString(), keyBound);
        }

        public override object GetValue()
        {
            return keyBound;
        }

        /// <summary>
        /// Takes a key name such as "Enter"; Enum.Parse throws on any other text.
        /// </summary>
        public override void Set(StringBuilder set)
        {
            keyBound = (Keys)Enum.Parse(typeof(Keys), set.ToString());
        }
    }
}
