/*
 * Contract for showing a text message as a long or short alert.
 */
using System;

namespace LanneVan.Interfaces
{
    public interface IMessage
    {
        void LongAlert(String message);
        void ShortAlert(String message);
    }
}
