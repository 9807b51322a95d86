// Stand-in for the I2 Localization asset (I2.Loc; not available here): a Localize component applies its
// term's translation to the Text beside it. No language data ships here, so a term shows as itself.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string term) { return term; }
    }

    public class Localize : MonoBehaviour
    {
        [SerializeField] string mTerm = "";
        [SerializeField] string mTermSecondary;
        public string Term { get => mTerm; set => SetTerm(value); }

        public void SetTerm(string primary) { SetTerm(primary, null); }
        public void SetTerm(string primary, string secondary)
        {
            if (primary != null) mTerm = primary;
            if (secondary != null) mTermSecondary = secondary;
            OnLocalize();
        }

        void OnEnable() { OnLocalize(); }

        public void OnLocalize()
        {
            var text = GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(mTerm)) text.text = LocalizationManager.GetTranslation(mTerm);
        }
    }

}
