// Stand-in for RTLTMPro (right-to-left TextMeshPro): RTLTextMeshPro is a TextMeshPro UI text that
// keeps the text it is given; the right-to-left reshaping of Arabic and Persian letters is not done.
using TMPro;

namespace RTLTMPro
{
    public class RTLTextMeshPro : TextMeshProUGUI { }
}
