#!/usr/bin/env bash
# Puts into the data folder (CALLAREL_DATA_DIR, default ~/.callarel) what a granted device licence leaves behind, for a
# try behind the licence check (shared/DESIGN.md "The licence check"); the program never writes this itself: the
# signed-in stand-in user of the servers' seed and its stored environment (the seed's scope and client) whose licence
# is granted with its features. The preferences file of that folder is replaced; start the app with the reachability
# check failing, e.g. CALLAREL_SERVER_URL=http://127.0.0.1:5080/offline (discovery stays at /discovery).
set -euo pipefail
DATA="${CALLAREL_DATA_DIR:-$HOME/.callarel}"
mkdir -p "$DATA"
USER_ID="max.muster@contoso.example"
SCOPE_ID="5c000000-0000-4000-8000-000000000001"
CLIENT_ID="c7000000-0000-4000-8000-000000000001"
ENV_ID="${SCOPE_ID}_${CLIENT_ID}_${USER_ID}"
LICENSE='{"LicenceStatus":0,"IsLicensed":true,"AllowedFeatures":["CallarelPlanning","CallarelProjects","CallarelTime","CallarelAssistants","InfoPage","LoadTestPage"],"AppSettingsCreatedAt":"2026-01-05T06:00:00Z"}'
SCOPE="{\"Id\":\"$SCOPE_ID\",\"Name\":\"Service Süd\",\"Description\":\"Field service, southern region\"}"
CLIENT="{\"Id\":\"$CLIENT_ID\",\"Name\":\"Haustechnik\",\"Description\":\"Heating and ventilation service\"}"
ENVIRONMENT="{\"UserId\":\"$USER_ID\",\"License\":$LICENSE,\"Scope\":$SCOPE,\"Client\":$CLIENT,\"TenantId\":\"7e000000-0000-4000-8000-000000000001\",\"Version\":\"2.40.0\",\"UpgradeState\":0}"
USER="{\"Id\":\"$USER_ID\",\"FirstName\":\"Max\",\"LastName\":\"Muster\",\"FullName\":\"Max Muster\",\"DownloadPhoto\":true}"
# The mobile backend's address as discovery handed it out while the device was online (the servers' root).
APPS="[{\"AppId\":\"ALTEVO.Cloud.CALLAREL.Planning.MobileBackend\",\"URI\":\"http://127.0.0.1:${CALLAREL_PORT:-5080}\"}]"

# Each preference holds a string; the app's objects are stored in it as JSON.
quote() { local s="${1//\\/\\\\}"; printf '"%s"' "${s//\"/\\\"}"; }
cat > "$DATA/preferences.json" <<JSON
{"InitalModeSetUp":"True","UseMockedServices":"False","LastRunAppVersion":$(quote '"2.40.0"'),"CurrentUser":$(quote "$USER"),"LoggedUsers":$(quote "[$USER]"),"OfflineEnvironmentIds":$(quote "[\"$ENV_ID\"]"),"LocalEnvApplications_key":$(quote "$APPS"),$(quote "$ENV_ID"):$(quote "$ENVIRONMENT"),"CurrentLocalEnvironment_key":$(quote "$ENVIRONMENT")}
JSON
echo "granted licence stored in $DATA/preferences.json"
