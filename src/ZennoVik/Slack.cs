/*
 * Posts messages to Slack webhook URLs as form posts through Utilities.HTTP. PostMessage sends a
 * plain text payload, and PostAttachment builds a single attachment from only the fields that are
 * set. The two channel helpers read their URL from SlackSetting and do nothing when it is empty.
 * Success is ignored and failures are only logged.
 */
using ZennoVik.Settings;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

namespace ZennoVik
{
    public class Slack
    {

        public class Attachment
        {
            public string title = string.Empty;
            public string titleLink = string.Empty;
            public string text = string.Empty;
            public string preText = string.Empty;
            public string authorName = string.Empty;
            public string authorLink = string.Empty;
            public string fallback = string.Empty;
            /// <summary>
            /// Color.clear means no color, and PostAttachment leaves the color field out for it.
            /// </summary>
            public Color color = Color.clear;
        }

        private static Utilities.HTTP.OnSuccessDelegate _PostMessageOnSuccess = (responseText, responseHeaderList) => { };
        /// <summary>
        /// Logs the error code and the message as two separate error entries.
        /// </summary>
        private static Utilities.HTTP.OnFailureDelegate _PostMessageOnFailure = (errorCode, errorMessage) =>
        {
            Debug.LogError(errorCode);
            Debug.LogError(errorMessage);
        };

        private static Utilities.HTTP.OnSuccessDelegate _PostAttachmentOnSuccess = (responseText, responseHeaderList) => { };
        private static Utilities.HTTP.OnFailureDelegate _PostAttachmentOnFailure = (errorCode, errorMessage) =>
        {
            Debug.LogError(errorCode);
            Debug.LogError(errorMessage);
        };

        public static void PostMessage(string url, string message)
        {
            // JSON such as {"text": "..."} is sent as the form field named payload rather than as
            // the raw request body.
            string payload = Json.Serialize(new Dictionary<string, string>
            {
                {"text", message}
            });

            // PostAttachment uses the same request settings.
            ZennoVik.Utilities.HTTP.POST(url,
                new Dictionary<string, object> { { "payload", payload } }, new Dictionary<string, string>() { }, true, 30.0f, 3,
                _PostMessageOnSuccess, null, _PostMessageOnFailure);
        }

        public static void PostAttachment(string url, Attachment attachment)
        {
            Dictionary<string, string> attachmentDictionary = new Dictionary<string, string>();

            // Each field is added only when non-empty, under the snake_case key the attachment
            // format uses, so unset fields are absent from the JSON.
            if (!string.IsNullOrEmpty(attachment.title))
            {
                attachmentDictionary["title"] = attachment.title;
            }

            if (!string.IsNullOrEmpty(attachment.titleLink))
            {
                attachmentDictionary["title_link"] = attachment.titleLink;
            }

            if (!string.IsNullOrEmpty(attachment.text))
            {
                attachmentDictionary["text"] = attachment.text;
            }

            if (!string.IsNullOrEmpty(attachment.authorName))
            {
                attachmentDictionary["author_name"] = attachment.authorName;
            }

            if (!string.IsNullOrEmpty(attachment.authorLink))
            {
                attachmentDictionary["author_link"] = attachment.authorLink;
            }

            if (Color.clear != attachment.color)
            {
                // Only RGB is sent, each channel scaled to 0–255 and truncated, so (1, 0.5, 0)
                // becomes "#FF7F00". Alpha is ignored, so opaque black still differs from clear
                // and yields "#000000".
                attachmentDictionary["color"] = string.Format("#{0:X2}{1:X2}{2:X2}",
                    (int)(attachment.color.r * 255f), (int)(attachment.color.g * 255f), (int)(attachment.color.b * 255f));
            }

            if (!string.IsNullOrEmpty(attachment.preText))
            {
                attachmentDictionary["pretext"] = attachment.preText;
            }

            if (!string.IsNullOrEmpty(attachment.fallback))
            {
                attachmentDictionary["fallback"] = attachment.fallback;
            }

            // The payload always wraps exactly one attachment, in the form {"attachments":
            // [{...}]}.
            string payload = Json.Serialize(new Dictionary<string, List<Dictionary<string, string>>>
            {
                {
                    "attachments", new List<Dictionary<string, string>>()
                    {
                        attachmentDictionary
                    }
                }
            });

            ZennoVik.Utilities.HTTP.POST(url,
                new Dictionary<string, object> { { "payload", payload } }, new Dictionary<string, string>(), true, 30.0f, 3,
                _PostAttachmentOnSuccess, null, _PostAttachmentOnFailure);
        }

        public static void PostMessageToDeployGate(string message)
        {
            // An empty or missing channel URL makes the call a silent no-op.
            if (string.IsNullOrEmpty(SlackSetting.instance.channelURLDeployGate))
            {
                return;
            }

            PostMessage(SlackSetting.instance.channelURLDeployGate, message);
        }

        public static void PostAttachmentToBuild(Attachment attachment)
        {
            // Same guard as above, applied to the build channel URL.
            if (string.IsNullOrEmpty(SlackSetting.instance.channelURLBuild))
            {
                return;
            }

            PostAttachment(SlackSetting.instance.channelURLBuild, attachment);
        }
    }
}
