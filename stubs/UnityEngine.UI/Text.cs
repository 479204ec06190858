// Stand-in for UnityEngine.UI.Text: a UI graphic holding a string.
namespace UnityEngine.UI
{
    public partial class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
