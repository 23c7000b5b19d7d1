/*
 * Defines settings as objects that expose a name, a saved string form, a boxed value and a toggle
 * driven by menu input; the base class returns empty or null for each. SettingBool holds one flag
 * that flips, with a sound, on each UpdateSetting.
 */
using System.Text;

using Microsoft.Xna.Framework;

namespace ChesterClean {
	abstract class Setting {
        protected StringBuilder sbName;

        public StringBuilder Name { get { return sbName; } }

        public virtual string SaveString() { return ""; }

        public virtual void UpdateSetting(ContInput contInput) { }

        public virtual object GetValue() { return null; }

        public virtual void Set(StringBuilder set) { }
	}

    class SettingBool : Setting {
        protected bool bSetting;

        public SettingBool(StringBuilder sbName, bool bSetting) {
            this.sbName = sbName;
            this.bSetting = bSetting;
        }

        public override string ToString() {
            return bSetting.ToString();
        }

        public override string SaveString() {
            return bSetting.ToString();
        }

        public override void UpdateSetting(ContInput contInput) {
            if (bSetting) {
                SoundMan.PlaySound(1, "sound_menuUncheck");
                bSetting = false;
            } else {
                SoundMan.PlaySound(1, "sound_menuCheck");
                bSetting = true;
            }
        }

        public override object GetValue() {
            return bSetting;
        }

        public override void Set(StringBuilder set) {
            // Accepts the "True" or "False" text that SaveString writes, without regard to case.
            // Other text makes bool.Parse throw a FormatException.
            bSetting = bool.Parse(set.ToString());
        }

    }
}
