/*
 * Reads the caller's numeric id and the "tcaOper" claim value from the authenticated user, and
 * controllers pass that claim value to each database object they build.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Runtime.CompilerServices;
using System.Security.Claims;

namespace SOLRETOR.URETIM3.API
{
    public static class ControllerBaseExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int KullaniciId(this ControllerBase controller)
        {
            var claim = controller.User.FindFirst(x => x.Type == ClaimTypes.NameIdentifier);

            // If the claim is absent, claim is null and this throws NullReferenceException; if the
            // value is not numeric, int.Parse throws FormatException.
            return int.Parse(claim.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Veritabani(this ControllerBase controller)
        {
            var claim = controller.User.FindFirst(x => x.Type == "tcaOper");

            return claim.Value;
        }
    }
}
