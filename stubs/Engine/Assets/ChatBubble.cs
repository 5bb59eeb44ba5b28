// Stand-in for the LivelyChatBubbles store asset: a chat bubble holding its name and message texts.
using UnityEngine;

namespace LivelyChatBubbles
{
    public class ChatBubble : MonoBehaviour
    {
        public string NameValue { get; set; } = "";
        public string MessageValue { get; set; } = "";
    }
}
