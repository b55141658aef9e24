#!/bin/bash
# Builds and starts the site, then checks both jobs of PledgeNSDLShowResponse.aspx as it is served
cd "$(dirname "$0")/.."
dotnet build -nologo -v q || exit 1
./start.sh || exit 1
cleanup="DELETE FROM PledgeNSDLResponse WHERE sBrokerOrderNo LIKE 'TEST%'; DELETE FROM PledgeErrorCodes WHERE sErrorCode IN ('T11', 'TE1');"
mysql webadmin <<SQL
$cleanup
INSERT INTO PledgeNSDLResponse VALUES
    ('TEST1', 'INE000T01011', 'Success', '6', NULL), ('TEST1', 'INE000T01012', 'Success', 'T11', 'TE1'),
    ('TEST1', 'INE000T01013', 'Failure', 'T11', NULL), ('TEST1', 'INE000T01014', 'Failure', 'T99', NULL),
    ('TEST2', 'INE000T02011', 'Success', 'T11', NULL), ('TEST3', 'INE000T03011', 'Failure', 'T99', 'TE1');
INSERT INTO PledgeErrorCodes VALUES ('T11', 'Test rejected'), ('TE1', 'Test bad ISIN');
SQL

pass=0; fail=0
# check NAME EXPECTED ACTUAL: ACTUAL must hold EXPECTED, or be empty where EXPECTED is
check() {
    if [[ "$3" == "$2" || ( -n "$2" && "$3" == *"$2"* ) ]]; then pass=$((pass + 1))
    else fail=$((fail + 1)); printf 'FAIL: %s\n  expected: %s\n  got: %s\n' "$1" "$2" "$3"; fi
}
post() { curl -s http://127.0.0.1:8080/PledgeNSDLShowResponse.aspx "$@"; }
respCheck() { post -d msgcode=PledgeRespCheck -d BrokerOrderNo=$1 -d triesCount=$2; }
row() { echo -n "{\"sBrokerOrderNo\":\"$1\",\"sISIN\":\"$2\",\"sStatus\":\"$3\",\"sISINPSNStatus\":\"$4\",\"sISINPledgeErrorCd\":$5}"; }

# PledgeRespCheck: the order's rows once one is sISINPSNStatus 6, on the last try, or when none is Success; else nothing
test1=$(respCheck TEST1 1)
check "PledgeRespCheck gives the rows when one has sISINPSNStatus 6" "[$(row TEST1 INE000T01011 Success 6 null),$(row TEST1 INE000T01012 Success T11 '"TE1"'),$(row TEST1 INE000T01013 Failure T11 null),$(row TEST1 INE000T01014 Failure T99 null)]" "$test1"
check "PledgeRespCheck waits while Success has no sISINPSNStatus 6" "" "$(respCheck TEST2 1)"
check "PledgeRespCheck gives the rows on the last try" "[$(row TEST2 INE000T02011 Success T11 null)]" "$(respCheck TEST2 5)"
check "PledgeRespCheck gives the rows when none is Success" "[$(row TEST3 INE000T03011 Failure T99 '"TE1"')]" "$(respCheck TEST3 1)"
check "PledgeRespCheck gives nothing for an order with no rows" "" "$(respCheck TEST4 1)"
check "the log holds the page's lines" "Data not found: 	TEST4" "$(cat src/App_Data/ErrorLog.txt)"

# PledgeRespDisplay: a grid with a description for each row, or "Response timeout"
page=$(post -d msgcode=PledgeRespDisplay --data-urlencode "response=$test1")
check "PledgeRespDisplay keeps the response" 'value="[{&quot;sBrokerOrderNo&quot;:&quot;TEST1&quot;' "$page"
check "Desc is Success for sISINPSNStatus 6" "<td>6</td><td>&nbsp;</td><td>Success</td>" "$page"
check "Desc joins both known codes" "<td>T11</td><td>TE1</td><td>Test rejected &amp; Test bad ISIN</td>" "$page"
check "Desc of a known status alone" "<td>T11</td><td>&nbsp;</td><td>Test rejected</td>" "$page"
check "Desc is Failure for unknown codes" "<td>T99</td><td>&nbsp;</td><td>Failure</td>" "$page"
page=$(post -d msgcode=PledgeRespDisplay -d response=)
check "an empty response shows Response timeout" '<div id="dvrespstatus">Response timeout</div>' "$page"
check "an empty response hides the OK button" '<div id="dvSubmitButton" style="display:none;">' "$page"

mysql webadmin -e "$cleanup"
echo "$pass passed, $fail failed"
[ $fail -eq 0 ]
