/*
 * Describes a message that carries a type, sender, recipient, delay, id and payload, along with
 * sent and handled flags and a frame index.
 */
namespace TelleVan.Messages
{
    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        object Recipient { get; set; }
        float Delay { get; set; }
        int ID { get; set; }
        object Data { get; set; }
        bool IsSent { get; set; }
        bool IsHandled { get; set; }
        int FrameIndex { get; set; }
        void Clear();
        void Release();
    }

    /// <summary>
    /// Handlers receive the message object itself.
    /// </summary>
    public delegate void MessageHandler(IMessage rMessage);
}
