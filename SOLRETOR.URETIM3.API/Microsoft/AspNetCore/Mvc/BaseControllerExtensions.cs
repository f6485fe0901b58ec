/*
 * Adds GetUserId to controllers that import the MVC namespace. Unlike KullaniciId, it throws
 * InvalidOperationException from First when no name-identifier claim exists.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Claims;

namespace Microsoft.AspNetCore.Mvc
{
    public static class BaseControllerExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetUserId(this ControllerBase controller)
        {
            return int.Parse(controller.User.Claims.First(x => x.Type == ClaimTypes.NameIdentifier).Value);
        }
    }
}
