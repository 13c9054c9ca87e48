/*
 * Chooses and builds the weight processor for a scale control. Settings are read afresh on each
 * call. Scales whose library Guid is in the predefined map, three plugins, always get the
 * revision-based processor. All other scales get the type named in the settings, built with its
 * MinWeight and, for the tolerance-based one, Tolerance. Each call returns a new processor, so
 * arming state is never shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

using SimplePacking.Model.Common.Services.Settings;

using CasScale = Melvania.ScaleLib.ScalePlugins.CAS_PB.Scale;
using DynamicScale = Melvania.ScaleLib.ScalePlugins.ModBusDynamic2.Scale;
using MassaKScale = Melvania.ScaleLib.ScalePlugins.MassaK_PTB.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    class WeightProcessorFactory : IWeightProcessorFactory
    {
        private readonly ISettingsService _settingsService;
        private readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Looked up by the scale's Id; an entry here overrides WeightProcessorType from the
        /// settings.
        /// </summary>
        private readonly Dictionary<Guid, WeightProcessorTypes> _predefinedWeightProcessors = new Dictionary<Guid, WeightProcessorTypes>
            {
                [MassaKScale.Guid] = WeightProcessorTypes.RevisionBased,
                [CasScale.Guid] = WeightProcessorTypes.RevisionBased,
                [DynamicScale.Guid] = WeightProcessorTypes.RevisionBased
            };

        public WeightProcessorFactory(
            ISettingsService settingsService,
            ILoggerFactory loggerFactory)
        {
            _settingsService = settingsService;
            _loggerFactory = loggerFactory;
        }

        public async Task<IWeightProcessor> CreateWeightProcessorAsync(IScaleControl forScale, CancellationToken ct)
        {
            var settings = (await _settingsService.GetSettingsAsync<WeightProcessorSettings>(ct)).Value;
            // The settings value is consulted only when the scale has no predefined entry.
            var wpType = _predefinedWeightProcessors.TryGetValue(forScale.Scale.Id, out var preferredWptype)
                ? preferredWptype
                : settings.WeightProcessorType;
            switch (wpType)
            {
                case WeightProcessorTypes.BizerbaLike:
                    return new BizerbaLikeWeightProcessor(
                        settings.MinWeight, settings.Tolerance, _loggerFactory.CreateLogger<BizerbaLikeWeightProcessor>());
                case WeightProcessorTypes.LessThanMinimum:
                    return new LessThanMinimumWeightProcessor(settings.MinWeight, _loggerFactory.CreateLogger<LessThanMinimumWeightProcessor>());
                case WeightProcessorTypes.ThroughZeroWeight:
                    return new ThroughZeroWeightProcessor(settings.MinWeight, _loggerFactory.CreateLogger<ThroughZeroWeightProcessor>());
                case WeightProcessorTypes.RevisionBased:
                    // The revision-based processor takes no weight settings, only a logger.
                    return new RevisionBasedWeightProcessor(_loggerFactory.CreateLogger<RevisionBasedWeightProcessor>());
                // Any enum value without a case, including one read from the settings, throws
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException($"Failed to create weight processor with type {wpType} for scale {forScale.Scale.Id}");
            }
        }
    }
}
