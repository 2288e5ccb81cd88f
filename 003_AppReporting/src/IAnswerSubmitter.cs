/*
 * Submits or removes an answer by id, with its choices and limits, and exposes properties that
 * mirror Submit's parameters plus IsValid and AnswerText.
 */
using SelnoNia.ORBackend.DTO.ResponseLive.Session;

namespace App.Reporting
{
    public interface IAnswerSubmitter
    {
        void Submit(string id, string[] choices, AnswerBulletStyleDTO bulletStyle, bool allowMultiple, int maxLength, bool isRequired);
        void Remove(string id);
        bool IsValid { get; }
        string AnswerText { get; }
        string[] Choices { get; }
        /// <summary>
        /// BulletStyle is nullable although Submit takes a non-nullable style, so readers must
        /// handle null.
        /// </summary>
        AnswerBulletStyleDTO? BulletStyle { get; }
        bool AllowMultiple { get; }
        int MaxLength { get; }
        bool IsRequired { get; }
    }
}
