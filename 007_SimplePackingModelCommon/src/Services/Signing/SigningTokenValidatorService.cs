/*
 * Checks signing tokens issued by the licensing side. ValidateTokenCore verifies a UTF-8 JWT
 * against the embedded RSA public key, the fixed issuer and audience, and the token's lifetime;
 * the two public methods add claim checks on top of that. ValidateToken accepts any token carrying
 * at least one registered_devices claim. ValidateTokenToUseOnDevice needs one whose value equals
 * the given device code, and it also reports the token's expiry. The key is loaded once in the
 * constructor and reused for every validation.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FluentResults;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;

namespace SimplePacking.Model.Common.Services.Signing
{
    internal class SigningTokenValidatorService : ISigningTokenValidatorService
    {
        private const string Audience = "OfflineSigning";
        private const string Issuer = "SimplePackingLicensing";
        /// <summary>
        /// The issuer's RSA public key, in the XML form read by RSA.FromXmlString. It can verify
        /// signatures but cannot create them.
        /// </summary>
        private const string RsaPubKey = @"
        <RSAKeyValue>
            <Modulus>0Yyl4a1WjjXTWXqQDCGgzS1s2PoQLlR5BdgZ7DkmD98JNKdYPJJy4CXEFUwqqUr+4mE/c3RJJJnI/wJFnEEgcpIJyTw4hbT/8+2A2QAKaC6QVpGmuzaZVEQ+OyotL4Hee8dodbAvxmIsM7L6GoBwTkoIaIcTwabdm9zDpAYGHiNjvnjkQes8vtfsX4ubvVBNprChBz4+8CefdKwGpDwGFYkqEJREUtKD1f+uMnc6ORnx3WzZn8WyuzN+7Or7wjTKES13FrhpVnrR75P2NCctqgsdnqbmaCBJWftr2u3O64XdOcldh+shxbc5bAhNT3uq/lEIL2uSIbldroeQLOetFQ==</Modulus>
            <Exponent>AQAB</Exponent>
        </RSAKeyValue>";

        private const string RegisteredDeviceClaim = "registered_devices";
        private readonly RSA _rsa;
        private readonly RsaSecurityKey _issuerKey;

        public SigningTokenValidatorService()
        {
            _rsa = RSA.Create();
            _rsa.FromXmlString(RsaPubKey);
            _issuerKey = new RsaSecurityKey(_rsa);
        }

        public string? GetSpLic()
        {
            return null;
        }

        /// <summary>
        ///     Валидация токена, полученного от SpLic
        /// </summary>
        /// <param name="tokenData">JWT токен</param>
        /// <returns>Результат валидации</returns>
        public Result ValidateToken(byte[] tokenData)
        {
            var validationResult = ValidateTokenCore(tokenData);
            if (validationResult.IsFailed)
            {
                return Result.Fail(validationResult.Errors);
            }

            // Only checks that the claim type is present, whatever its value.
            if (!validationResult.Value.Claims.Any(claim => claim.Type == RegisteredDeviceClaim))
            {
                return Result.Fail(NoDevicesAreRegisteredError.Instance);
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Валидация токена от SpLic на конкретном устройстве
        /// </summary>
        /// <param name="tokenData">Токен</param>
        /// <param name="deviceCode">Код устройства</param>
        /// <returns>Результат валидации</returns>
        public Result ValidateTokenToUseOnDevice(byte[] tokenData, string deviceCode, out DateTime? expiresAt)
        {
            var validationResult = ValidateTokenCore(tokenData);
            if (validationResult.IsFailed)
            {
                expiresAt = null;
                return Result.Fail(validationResult.Errors);
            }

            // A token may carry this claim several times, one per device. For example, with values
            // A and B, device code B passes and device code C fails with
            // NoDevicesAreRegisteredError.
            if (!validationResult.Value.Claims.Any(claim => claim.Type == RegisteredDeviceClaim && claim.Value == deviceCode))
            {
                expiresAt = null;
                return Result.Fail(NoDevicesAreRegisteredError.Instance);
            }

            // ValidTo is the token's exp time, in UTC.
            expiresAt = validationResult.Value.ValidTo;

            return Result.Ok();
        }

        /// <summary>
        ///     Валидация токена от SpLic
        /// </summary>
        /// <param name="tokenData">Токен</param>
        /// <returns>Результат валидации</returns>
        private Result<JwtSecurityToken> ValidateTokenCore(byte[] tokenData)
        {
            var handler = new JwtSecurityTokenHandler();
            // Lifetime validation uses the library's default clock skew of five minutes, so a
            // token still passes for up to five minutes after its exp time. A token with no exp
            // claim fails under the default RequireExpirationTime.
            var validationParameters = new TokenValidationParameters()
            {
                ValidateAudience = true,
                ValidAudience = Audience,
                ValidateIssuer = true,
                ValidIssuer = Issuer,
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = _issuerKey,
                ValidateLifetime = true,
            };

            try
            {
                // ValidateToken throws on any failed check instead of returning a status. The
                // token it returns is a JwtSecurityToken because this handler produced it.
                handler.ValidateToken(Encoding.UTF8.GetString(tokenData), validationParameters, out var signedToken);
                return Result.Ok((JwtSecurityToken)signedToken);
            }
            catch (SecurityTokenExpiredException)
            {
                // This catch must come before the general one; otherwise expired tokens would be
                // reported as SigningTokenValidationError.
                return Result.Fail(SubscriptionExpiredError.Instance);
            }
            catch (Exception exp)
            {
                return Result.Fail(new SigningTokenValidationError(exp));
            }
        }
    }
}
